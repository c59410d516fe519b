// Stand-in for Unity's UI components (UnityEngine.UI): what they hold, and what the screen shows.
namespace UnityEngine.UI {
	public class Text : Component {
		public string text = string.Empty;

		internal override string shown() {
			return "\"" + text.Replace("\n", "\\n") + "\"";
		}
	}

	// Its textComponent, a Text, shows what is typed.
	public class InputField : Component {
		public Text textComponent;
		private string typed = string.Empty;

		public string text {
			get { return typed; }
			set {
				typed = value;
				if (textComponent != null) {
					textComponent.text = value;
				}
			}
		}
	}

	public class RawImage : Component {
		public Texture texture;

		internal override string shown() {
			return texture == null ? "[no image]" : "[image " + texture.width + "x" + texture.height + "]";
		}
	}
}
