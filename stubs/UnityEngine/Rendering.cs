// Stands in for the Unity engine's rendering and physics parts. Nothing is drawn here: cameras,
// renderers, materials and textures keep their state; the maths (rays, matrices, box hits) is real.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

		internal float this[int row, int column]
		{
			get
			{
				switch (row * 4 + column)
				{
					case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03;
					case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13;
					case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23;
					case 12: return m30; case 13: return m31; case 14: return m32; case 15: return m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch (row * 4 + column)
				{
					case 0: m00 = value; break; case 1: m01 = value; break; case 2: m02 = value; break; case 3: m03 = value; break;
					case 4: m10 = value; break; case 5: m11 = value; break; case 6: m12 = value; break; case 7: m13 = value; break;
					case 8: m20 = value; break; case 9: m21 = value; break; case 10: m22 = value; break; case 11: m23 = value; break;
					case 12: m30 = value; break; case 13: m31 = value; break; case 14: m32 = value; break; case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		internal static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 r = new Matrix4x4();
				r[0, 0] = r[1, 1] = r[2, 2] = r[3, 3] = 1f;
				return r;
			}
		}

		internal static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Matrix4x4 r = identity;
			Vector3 x = q * new Vector3(s.x, 0f, 0f), y = q * new Vector3(0f, s.y, 0f), z = q * new Vector3(0f, 0f, s.z);
			r[0, 0] = x.x; r[1, 0] = x.y; r[2, 0] = x.z;
			r[0, 1] = y.x; r[1, 1] = y.y; r[2, 1] = y.z;
			r[0, 2] = z.x; r[1, 2] = z.y; r[2, 2] = z.z;
			r[0, 3] = pos.x; r[1, 3] = pos.y; r[2, 3] = pos.z;
			return r;
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 r = new Matrix4x4();
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
				{
					float s = 0f;
					for (int k = 0; k < 4; k++) s += a[i, k] * b[k, j];
					r[i, j] = s;
				}
			return r;
		}

		// Gauss-Jordan elimination; a singular matrix gives the zero matrix, as in the engine.
		public Matrix4x4 inverse
		{
			get
			{
				double[,] a = new double[4, 8];
				for (int i = 0; i < 4; i++)
				{
					for (int j = 0; j < 4; j++) a[i, j] = this[i, j];
					a[i, 4 + i] = 1.0;
				}
				for (int c = 0; c < 4; c++)
				{
					int p = c;
					for (int i = c + 1; i < 4; i++) if (Math.Abs(a[i, c]) > Math.Abs(a[p, c])) p = i;
					if (Math.Abs(a[p, c]) < 1e-12) return new Matrix4x4();
					for (int j = 0; j < 8; j++) { double t = a[c, j]; a[c, j] = a[p, j]; a[p, j] = t; }
					double d = a[c, c];
					for (int j = 0; j < 8; j++) a[c, j] /= d;
					for (int i = 0; i < 4; i++)
					{
						if (i == c) continue;
						double f = a[i, c];
						for (int j = 0; j < 8; j++) a[i, j] -= f * a[c, j];
					}
				}
				Matrix4x4 r = new Matrix4x4();
				for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) r[i, j] = (float)a[i, 4 + j];
				return r;
			}
		}
	}

	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		internal Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		internal Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		internal Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
		internal Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
	}

	public struct RaycastHit
	{
		internal Vector3 point;
		internal float distance;
		internal Collider collider;
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// A camera starts orthographic here, while a new Unity camera starts in perspective.
		/// </summary>
		internal bool orthographic = true;
		public float orthographicSize = 1f;
		internal float fieldOfView = 60f;
		internal float nearClipPlane = 0.3f;

		// The first enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
					if (((Camera)o).gameObject.tag == "MainCamera") return (Camera)o;
				return null;
			}
		}

		// Nothing renders here, so no camera is rendering: the main one stands for it.
		public static Camera current { get { return main; } }

		float aspect { get { return (float)Screen.width / Screen.height; } }

		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				// The camera looks along -z in its own space, as in the engine.
				Matrix4x4 flip = Matrix4x4.identity;
				flip[2, 2] = -1f;
				return flip * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
			}
		}

		// Screen pixels (origin bottom left) to a point at distance z in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector2 n = new Vector2(p.x / Screen.width * 2f - 1f, p.y / Screen.height * 2f - 1f);
			float halfH = orthographic ? orthographicSize : p.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 local = new Vector3(n.x * halfH * aspect, n.y * halfH, p.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.rotation * Vector3.forward : near - transform.position;
			return new Ray(near, dir);
		}
	}

	public class Shader : Object
	{
		// Shaders are engine data that is not written: a shader of any name is found blank.
		public static Shader Find(string name)
		{
			// Unity's Shader.Find gives null for a name it does not know; here every name gives a
			// new shader.
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		byte[] m_Data;

		internal Texture2D() { }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// Keeps the image and takes its size from a PNG or JPEG header.
		internal bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				m_Data = data;
				return true;
			}
			if (data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 9 < data.Length;)
				{
					if (data[i] != 0xFF) return false;
					byte marker = data[i + 1];
					int len = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3)
					{
						height = (data[i + 5] << 8) | data[i + 6];
						width = (data[i + 7] << 8) | data[i + 8];
						m_Data = data;
						return true;
					}
					i += 2 + len;
				}
			}
			return false;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();
		readonly HashSet<string> m_Keywords = new HashSet<string>();

		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			shader = source.shader;
			CopyPropertiesFromMaterial(source);
		}

		/// <summary>
		/// True here only for a name that a Set call stored on this material or on the one it was
		/// copied from, while Unity asks the shader, so a property the shader merely declares reads
		/// false here; SetTextureOffset and SetTextureScale store under other keys and leave the
		/// texture name itself false.
		/// </summary>
		public bool HasProperty(string name) { return m_Properties.ContainsKey(name); }
		public Color GetColor(string name) { object v; return m_Properties.TryGetValue(name, out v) && v is Color ? (Color)v : Color.white; }
		public void SetTexture(string name, Texture value) { m_Properties[name] = value; }
		public void SetFloat(string name, float value) { m_Properties[name] = value; }
		public void SetVector(string name, Vector4 value) { m_Properties[name] = value; }
		public void SetMatrix(string name, Matrix4x4 value) { m_Properties[name] = value; }
		public void SetTextureOffset(string name, Vector2 value) { m_Properties[name + "_ST.offset"] = value; }
		public void SetTextureScale(string name, Vector2 value) { m_Properties[name + "_ST.scale"] = value; }
		public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }

		public void CopyPropertiesFromMaterial(Material source)
		{
			m_Properties.Clear();
			foreach (KeyValuePair<string, object> p in source.m_Properties) m_Properties[p.Key] = p.Value;
			m_Keywords.Clear();
			m_Keywords.UnionWith(source.m_Keywords);
		}
	}

	public class Renderer : Component
	{
		[SerializeField]
		Material[] m_Materials = new Material[0];
		[SerializeField]
		bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		// Each renderer gets its own copies of the materials the first time it is asked for them.
		bool m_Instanced;

		public Material[] materials
		{
			get
			{
				if (!m_Instanced)
				{
					for (int i = 0; i < m_Materials.Length; i++) if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]);
					m_Instanced = true;
				}
				return (Material[])m_Materials.Clone();
			}
			set { m_Materials = value ?? new Material[0]; m_Instanced = true; }
		}

		public Material material
		{
			get
			{
				if (m_Materials.Length == 0) m_Materials = new[] { new Material(Shader.Find("Standard")) };
				return materials[0];
			}
			set { if (m_Materials.Length == 0) m_Materials = new[] { value }; else m_Materials[0] = value; }
		}
	}

	public class ParticleRenderer : Renderer
	{
	}

	public class Collider : Component
	{
		[SerializeField]
		bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float d;
			if (!m_Enabled || m_GameObject == null || !m_GameObject.activeInHierarchy || !Hit(ray, out d) || d > maxDistance) return false;
			hitInfo.distance = d;
			hitInfo.point = ray.GetPoint(d);
			hitInfo.collider = this;
			return true;
		}

		/// <summary>
		/// Only BoxCollider overrides this, so any other collider never reports a hit here, where
		/// Unity's sphere, capsule and mesh colliders do.
		/// </summary>
		internal virtual bool Hit(Ray ray, out float distance)
		{
			distance = 0f;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// The slab test in the box's own space.
		internal override bool Hit(Ray ray, out float distance)
		{
			distance = 0f;
			Transform t = transform;
			Vector3 o = t.InverseTransformPoint(ray.origin);
			Vector3 p = t.InverseTransformPoint(ray.origin + ray.direction);
			Vector3 dir = p - o;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float lo = center[i] - size[i] * 0.5f, hi = center[i] + size[i] * 0.5f;
				if (Math.Abs(dir[i]) < 1e-9f)
				{
					if (o[i] < lo || o[i] > hi) return false;
					continue;
				}
				float t1 = (lo - o[i]) / dir[i], t2 = (hi - o[i]) / dir[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			if (tmax < Math.Max(tmin, 0f)) return false;
			float tHit = Math.Max(tmin, 0f);
			distance = (t.TransformPoint(o + dir * tHit) - ray.origin).magnitude;
			return true;
		}
	}

	public static class Physics
	{
		static readonly HashSet<int> s_Ignored = new HashSet<int>();

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			// The pair is kept as the smaller layer times 32 plus the larger, so (9, 8) and (8, 9)
			// both give 8 * 32 + 9 = 265; nothing reads the set, so unlike Unity no collision
			// changes.
			s_Ignored.Add(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
		}
	}

	public static class LayerMask
	{
		static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		// The engine's built-in layers keep their numbers; the project's own layers (set in its
		// editor settings, which are not written) get the free numbers from 8 on, in the order asked.
		public static int NameToLayer(string layerName)
		{
			// Unlike Unity, which gives -1 for a name no layer has, an unknown name here is given
			// the next number and kept, so asking again gives the same number; the first new name
			// gets 8, and once 32 names are held a new one gives -1.
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = s_Names.IndexOf(layerName);
			if (i >= 0) return i;
			if (s_Names.Count >= 32) return -1;
			s_Names.Add(layerName);
			return s_Names.Count - 1;
		}
	}
}
