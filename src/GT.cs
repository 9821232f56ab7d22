using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Shared tools: prefab instances, text tables under Resources, timers, messages to the game
/// controller, the message box and the XML save files.
/// </summary>
public class GT {
	/// <summary>
	/// Timer slots for SetTime and CompTime: 0 the loading screen, 2 a long press in the bag.
	/// </summary>
	private static float[] fTime = new float[8];

	public static GameObject Instantiate(string path, string name) {
		return Instantiate(path, name, null);
	}

	public static GameObject Instantiate(string path, string name, Transform parent) {
		GameObject prefab = Resources.Load(path) as GameObject;
		if ( prefab == null ) {
			Debug.LogError("GT.Instantiate : no prefab " + path);
			return null;
		}
		GameObject obj = Object.Instantiate(prefab, parent);
		obj.name = name;
		return obj;
	}

	/// <summary>
	/// Always returns a reader; its Array is null when the file is missing.
	/// </summary>
	public static MTextReader ReadFile(string path) {
		MTextReader reader = new MTextReader();
		reader.LoadTextFile(path);
		return reader;
	}

	public static MTextReader ReadFile(string path, char[] trims) {
		MTextReader reader = new MTextReader();
		reader.LoadTextFile(path, trims);
		return reader;
	}

	/// <summary>
	/// The cell in the row whose first column is id; column 1 unless another is given.
	/// </summary>
	public static string GetText(string file, string id) {
		return GetText(file, id, 1);
	}

	public static string GetText(string file, string id, int column) {
		MTextReader reader = ReadFile(file);
		if ( reader.Array == null ) {
			return string.Empty;
		}
		return reader.GetString(id, column);
	}

	public static void SetTime(int i) {
		fTime[i] = Time.fixedTime;
	}

	public static bool CompTime(int i, float sec) {
		return (Time.fixedTime - fTime[i]) >= sec;
	}

	/// <summary>
	/// The controller tells messages apart by object name, so a short-lived object carries it.
	/// </summary>
	public static void SendMSG2Ctrl(string msg) {
		GameObject oMsg = new GameObject(msg);
		GlobalSetting.core.GetController().BTNProc(oMsg);
		Object.Destroy(oMsg);
	}

	public static void SimpleMSG(string text, float x, float y, Transform parent) {
		GameObject oMsg = Instantiate("Prefab/MsgBox", "MsgBox", parent);
		oMsg.transform.localPosition = new Vector3(x, y, 0);
		oMsg.GetComponent<MsgBox>().SetMsgBox("MsgBox_OK", string.Empty, text);
	}

	public static void Seialize<T>(string path, T data) {
		XmlSerializer xs = new XmlSerializer(typeof(T));
		using (StreamWriter sw = new StreamWriter(path)) {
			xs.Serialize(sw, data);
		}
	}

	public static T Deserialize<T>(string path) {
		XmlSerializer xs = new XmlSerializer(typeof(T));
		using (StreamReader sr = new StreamReader(path)) {
			return (T) xs.Deserialize(sr);
		}
	}

	/// <summary>
	/// The account file is written the same way.
	/// </summary>
	public static void Seialize_a<T>(string path, T data) {
		Seialize<T>(path, data);
	}

	public static T Deserialize_a<T>(string path) {
		return Deserialize<T>(path);
	}
}
