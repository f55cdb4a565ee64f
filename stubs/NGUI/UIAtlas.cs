// Stand-in for NGUI's UIAtlas and UIFont: the components on the atlas and font prefabs. With no
// art they hold nothing; widgets keep references to them.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
}
