// Stand-in for the Unity engine (UnityEngine): Camera. Nothing is rendered; a camera keeps its settings
// and converts between the world and the fixed 800x480 screen through its transform and lens.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		const float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public float orthographicSize = 5f;
		public int cullingMask = -1;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture;
		internal Shader replacementShader;
		internal string replacementTag;

		// The first enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.all)
				{
					if (g.tag != "MainCamera" || !g.activeInHierarchy) continue;
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		static float aspect { get { return (float)Screen.width / Screen.height; } }

		public Matrix4x4 projectionMatrix { get { return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); } }

		// Camera space looks down -z, as OpenGL does.
		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
		}

		public void SetReplacementShader(Shader shader, string replacementTag)
		{
			replacementShader = shader;
			this.replacementTag = replacementTag;
		}

		// Half the view's width and height at distance 1.
		Vector2 HalfView()
		{
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector2 half = HalfView();
			float x = (position.x / Screen.width * 2f - 1f) * half.x, y = (position.y / Screen.height * 2f - 1f) * half.y;
			Vector3 dir = transform.rotation * new Vector3(x, y, 1f);
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			return ScreenPointToRay(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfView();
			float d = local.z == 0f ? 1e-6f : local.z;
			return new Vector3((local.x / (d * half.x) + 1f) * 0.5f * Screen.width, (local.y / (d * half.y) + 1f) * 0.5f * Screen.height, local.z);
		}
	}
}
