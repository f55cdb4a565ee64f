/*
 * Marks itself as a first layout and, once active, changes straight to the configured first game
 * scene.
 */
using UnityEngine;

using static com.dornetro.unityLibraries.L2;


public class BootScript : L2_LayoutController {

    public override void Initialize() {
        isFirstLayout = true;
    }

    public override void OnActiveLayout() {
        Control.ChangeScene(L2_Initializer.gameFirstSceneName, string.Empty, false);
    }

}
