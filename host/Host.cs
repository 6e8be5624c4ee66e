using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity player's part: makes the camera object that carries Main and KeyManager, places
/// the Canvas at the screen's centre, and runs frames as typed commands ask.
/// </summary>
public class Host
{
	private TextWriter FOut;

	public Host(TextWriter aOut)
	{
		FOut = aOut;
	}

	/// <summary>
	/// The scene as the player loads it, then its first frame, in which Main.Start builds the screens.
	/// </summary>
	public void Start()
	{
		Engine.Reset();
		GameObject tCam = new GameObject("Main Camera");
		tCam.AddComponent<Camera>();
		tCam.AddComponent<global::Main>();
		tCam.AddComponent<KeyManager>();
		GameObject.Find("Canvas").transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Engine.RunFrame();
	}

	/// <summary>
	/// Carries out one command line (a key is pressed for one frame and released for one); false once the host is to stop.
	/// </summary>
	public bool Do(string aLine)
	{
		int tHash = aLine.IndexOf('#');
		if (tHash >= 0) aLine = aLine.Substring(0, tHash);
		string[] tWords = aLine.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (tWords.Length == 0) return true;
		try
		{
			switch (tWords[0])
			{
				case "click": Click(aLine.Substring(aLine.IndexOf("click") + 5).Trim()); break;
				case "tap":
					Input.SetMouse(Num(tWords, 1), Num(tWords, 2), true);
					Frames(1);
					Input.SetMouse(Num(tWords, 1), Num(tWords, 2), false);
					Frames(1);
					break;
				case "drag": Drag(Num(tWords, 1), Num(tWords, 2), Num(tWords, 3), Num(tWords, 4)); break;
				case "key":
					KeyCode tKey;
					if (tWords.Length < 2 || !Enum.TryParse(tWords[1], out tKey)) throw new FormatException("no such key");
					Input.PressKey(tKey);
					Frames(2);
					break;
				case "wait": Frames((int)Math.Round(Num(tWords, 1) / 0.02f)); break;
				case "show": Show(tWords.Length > 1 ? tWords[1] : "Canvas"); break;
				case "quit": return false;
				default: FOut.WriteLine("unknown command: " + tWords[0]); break;
			}
		}
		catch (FormatException e)
		{
			FOut.WriteLine(tWords[0] + ": " + e.Message);
		}
		return !Application.QuitRequested;
	}

	private void Click(string aPath)
	{
		GameObject tObj = Engine.FindExisting(aPath);
		if (tObj == null || !tObj.activeInHierarchy || !HasComponent<Button>(tObj))
		{
			FOut.WriteLine("click: no active button at " + aPath);
			return;
		}
		tObj.GetComponent<Button>().onClick.Invoke();
		Frames(1);
	}

	/// <summary>
	/// Down at the first point for a frame, moved to the second over ten frames, then released.
	/// </summary>
	private void Drag(float aX1, float aY1, float aX2, float aY2)
	{
		Input.SetMouse(aX1, aY1, true);
		Frames(1);
		for (int i = 1; i <= 10; i++)
		{
			Input.SetMouse(aX1 + (aX2 - aX1) * i / 10, aY1 + (aY2 - aY1) * i / 10, true);
			Frames(1);
		}
		Input.SetMouse(aX2, aY2, false);
		Frames(1);
	}

	private void Frames(int aNum)
	{
		for (int i = 0; i < aNum && !Application.QuitRequested; i++) Engine.RunFrame();
	}

	private void Show(string aPath)
	{
		GameObject tObj = Engine.FindExisting(aPath);
		if (tObj == null || !tObj.activeInHierarchy)
		{
			FOut.WriteLine("show: nothing active at " + aPath);
			return;
		}
		ShowTree(tObj.transform, aPath);
	}

	/// <summary>
	/// One line an active object: path, screen position, then scale, text, fill and button where they apply.
	/// </summary>
	private void ShowTree(Transform aTrans, string aPath)
	{
		if (!aTrans.gameObject.activeSelf) return;
		StringBuilder tLine = new StringBuilder(aPath);
		Vector3 tPos = aTrans.position;
		tLine.Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.#}, {1:0.#})", tPos.x, tPos.y));
		Vector3 tScale = aTrans.localScale;
		if (tScale.x != 1 || tScale.y != 1) tLine.Append(string.Format(CultureInfo.InvariantCulture, " scale=({0:0.##}, {1:0.##})", tScale.x, tScale.y));
		if (HasComponent<Text>(aTrans.gameObject)) tLine.Append(" \"" + aTrans.GetComponent<Text>().text.Replace("\n", "\\n") + "\"");
		if (HasComponent<Image>(aTrans.gameObject) && aTrans.GetComponent<Image>().fillAmount < 1) tLine.Append(string.Format(CultureInfo.InvariantCulture, " fill={0:0.##}", aTrans.GetComponent<Image>().fillAmount));
		if (HasComponent<Button>(aTrans.gameObject)) tLine.Append(" button");
		FOut.WriteLine(tLine);
		for (int i = 0; i < aTrans.childCount; i++) ShowTree(aTrans.GetChild(i), aPath + "/" + aTrans.GetChild(i).gameObject.name);
	}

	private static bool HasComponent<T>(GameObject aObj) where T : Component
	{
		return Engine.HasComponent(aObj, typeof(T));
	}

	private static float Num(string[] aWords, int aIdx)
	{
		float tNum;
		if (aWords.Length <= aIdx || !float.TryParse(aWords[aIdx], NumberStyles.Float, CultureInfo.InvariantCulture, out tNum)) throw new FormatException("bad number");
		return tNum;
	}

	public static void Main()
	{
		Console.OutputEncoding = Encoding.UTF8;
		Host tHost = new Host(Console.Out);
		tHost.Start();
		string tLine;
		while ((tLine = Console.ReadLine()) != null && tHost.Do(tLine))
		{
		}
	}
}
