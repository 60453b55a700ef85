// Stand-in for the Unity engine's Material and Shader: a material holds a shader, a render queue
// and named properties (floats, colours, vectors, textures), "_Color" being color and "_MainTex"
// mainTexture; it has a property once it holds a value for it. Shader.Find gives the shader of that
// name; PropertyToID gives each property name one id. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		internal static readonly List<string> idNames = new List<string>();

		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s) || !s)
			{
				s = new Shader();
				s.name = name;
				shaders[name] = s;
			}
			return s;
		}

		public static int PropertyToID(string name)
		{
			int id;
			if (!ids.TryGetValue(name, out id))
			{
				id = idNames.Count;
				ids[name] = id;
				idNames.Add(name);
			}
			return id;
		}
	}

	public class Material : Object
	{
		Dictionary<int, object> props = new Dictionary<int, object>();
		int queue = -1;

		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			queue = source.queue;
			props = new Dictionary<int, object>(source.props);
		}

		// -1 until set: the shader's queue, the engine's geometry queue here.
		public int renderQueue
		{
			get { return queue < 0 ? 2000 : queue; }
			set { queue = value; }
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public bool HasProperty(string name) { return props.ContainsKey(Shader.PropertyToID(name)); }
		public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
		public void SetFloat(int nameID, float value) { props[nameID] = value; }
		public float GetFloat(string name) { return Get(Shader.PropertyToID(name), 0f); }
		public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
		public void SetColor(int nameID, Color value) { props[nameID] = value; }
		public Color GetColor(string name) { return Get(Shader.PropertyToID(name), new Color(0f, 0f, 0f, 0f)); }
		public void SetTexture(string name, Texture value) { props[Shader.PropertyToID(name)] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(Shader.PropertyToID(name), null); }

		// Kept, as the engine does, in the texture's "_ST" vector: scale in xy, offset in zw.
		public void SetTextureOffset(string name, Vector2 offset)
		{
			Vector4 st = Get(Shader.PropertyToID(name + "_ST"), new Vector4(1f, 1f, 0f, 0f));
			props[Shader.PropertyToID(name + "_ST")] = new Vector4(st.x, st.y, offset.x, offset.y);
		}

		public Vector2 GetTextureOffset(string name)
		{
			Vector4 st = Get(Shader.PropertyToID(name + "_ST"), new Vector4(1f, 1f, 0f, 0f));
			return new Vector2(st.z, st.w);
		}

		T Get<T>(int id, T fallback)
		{
			object v;
			return props.TryGetValue(id, out v) && v is T ? (T)v : fallback;
		}
	}
}
