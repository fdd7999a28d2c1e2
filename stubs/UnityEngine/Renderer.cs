// Stand-in for the Unity engine: Renderer, TrailRenderer and Material - what would be drawn, kept as plain state.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public int lightmapIndex = -1;

		// Each renderer's own material, kept outside the fields so a clone makes its own.
		static readonly ConditionalWeakTable<Renderer, Material> own = new ConditionalWeakTable<Renderer, Material>();

		// This renderer's own material: made on first use as a copy of the shared one, which it then replaces.
		public Material material
		{
			get
			{
				Material m;
				if (!own.TryGetValue(this, out m) || m != sharedMaterial)
				{
					m = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
					material = m;
				}
				return m;
			}
			set
			{
				sharedMaterial = value;
				own.AddOrUpdate(this, value);
			}
		}
	}

	public class TrailRenderer : Renderer
	{
		public float startWidth, endWidth, time;
	}

	// Shader properties by name; `color` is "_Color" (white at first), `mainTexture` is "_MainTex".
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material()
		{
			colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName) { Color c; colors.TryGetValue(propertyName, out c); return c; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; floats.TryGetValue(propertyName, out f); return f; }
		public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
		public Texture GetTexture(string propertyName) { Texture t; textures.TryGetValue(propertyName, out t); return t; }
	}
}
