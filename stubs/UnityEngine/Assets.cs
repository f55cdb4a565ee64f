// Stand-in for the Unity engine's rendering and audio assets (Sprite, SpriteRenderer, Texture,
// Texture2D, RenderTexture, Camera, AudioClip, Collider). Nothing is drawn or played: they hold
// the state the game sets and reads. A blank SpriteRenderer holds a blank Sprite named after its
// object.
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, name = texture != null ? texture.name : "" };
		}
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class SpriteRenderer : Renderer
	{
		private Sprite currentSprite;
		private bool spriteSet;

		public Color color { get; set; } = Color.white;

		public Sprite sprite
		{
			get
			{
				if (!spriteSet && gameObject != null && gameObject.blank)
				{
					currentSprite = new Sprite { name = gameObject.name };
					spriteSet = true;
				}
				return currentSprite;
			}
			set
			{
				currentSprite = value;
				spriteSet = true;
			}
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public enum TextureFormat
	{
		ARGB32 = 5,
	}

	public class Texture2D : Texture
	{
		private Color[] pixels;

		public Texture2D() : this(1, 1) { }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		/// <summary>Reads from the active RenderTexture, which holds nothing drawn: the pixels are cleared.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			pixels = new Color[width * height];
		}

		public void Apply()
		{
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		public void Release()
		{
		}
	}

	public class Camera : Behaviour
	{
		public RenderTexture targetTexture { get; set; }

		public void Render()
		{
		}
	}

	public class AudioClip : Object
	{
		/// <summary>Length in seconds; a blank clip has a short one.</summary>
		public float length { get; set; } = 1f;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; }
		public Vector3 center { get; set; }
	}
}
