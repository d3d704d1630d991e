// Stand-in for Unity (the host, absent here): rendering, audio and animation are not rebuilt; these
// components only hold what the game sets on them.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public sealed class Sprite : Object { }
	public sealed class AudioClip : Object { }

	public class Material : Object
	{
		public Color color { get; set; }
		public Texture mainTexture { get; set; }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public Vector2[] uv { get; set; }
		public int[] triangles { get; set; }
		/// <summary>
		/// Computes nothing, unlike Unity, which fills in the mesh's normals.
		/// </summary>
		public void RecalculateNormals() { }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; }
		public Bounds bounds { get; set; }
		public Material material { get; set; } = new Material();
		/// <summary>
		/// Both properties use the same object, unlike Unity, where reading material gives the
		/// renderer its own copy of the shared one.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = new Color(1, 1, 1, 1);
		public Vector2 size { get; set; }
	}

	public class MeshRenderer : Renderer { }

	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public enum TextAnchor { MiddleCenter }

	public sealed class TextMesh : Component
	{
		public string text { get; set; }
		public Color color { get; set; }
		public float characterSize { get; set; }
		public TextAnchor anchor { get; set; }
	}

	public sealed class Camera : Behaviour
	{
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public float orthographicSize { get; set; } = 5;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>Orthographic: the screen maps onto 2*orthographicSize world units of height around the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / unit + Screen.width / 2f, (position.y - c.y) / unit + Screen.height / 2f, position.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 pos) { return new Ray { origin = ScreenToWorldPoint(pos), direction = new Vector3(0, 0, 1) }; }
	}

	public sealed class Canvas : Behaviour { }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; }
		/// <summary>
		/// Plays nothing, because these calls are ignored, unlike Unity's AudioSource.
		/// </summary>
		public void Play() { }
		public void Stop() { }
		public void Pause() { }
	}

	public class Animator : Behaviour
	{
		public void Play(int stateNameHash) { }
		public void SetTrigger(string name) { }
	}
}
