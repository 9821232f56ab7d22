using UnityEngine;

public class ResourceTool {
	/// <summary>
	/// Art under Resources, by path without extension.
	/// </summary>
	public class ImgPrefab {
		public static Sprite loadSprite(string path) {
			return Resources.Load<Sprite>(path);
		}

		public static Texture2D loadTexture2(string path) {
			return Resources.Load<Texture2D>(path);
		}
	}
}
