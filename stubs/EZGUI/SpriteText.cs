// Stand-in for the EZ GUI library: SpriteText, a text label with a plain layout box.
// Layout rule: a character is characterSize * 0.5 wide and a line characterSize high; lines break at
// '\n' and, when multiline with a maxWidth, wrap at the number of characters that fit in maxWidth.
// The box hangs down and right from transform.position (its top left corner).
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public float characterSize = 1f;
	public bool multiline = true;
	public float maxWidth;

	string content = "";

	public string Text
	{
		get { return content; }
		set { content = value ?? ""; }
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
	}

	public Vector3 TopLeft
	{
		get { return transform.position; }
	}

	public Vector3 BottomRight
	{
		get
		{
			int columns, lines;
			Measure(out columns, out lines);
			return transform.position + new Vector3(columns * characterSize * 0.5f, -lines * characterSize, 0);
		}
	}

	public Vector3 GetCenterPoint()
	{
		return (TopLeft + BottomRight) * 0.5f;
	}

	// Widest line in characters and the number of lines after wrapping.
	void Measure(out int columns, out int lines)
	{
		int perLine = int.MaxValue;
		if (multiline && maxWidth > 0 && characterSize > 0)
			perLine = System.Math.Max(1, (int)(maxWidth / (characterSize * 0.5f)));

		columns = 0;
		lines = 0;
		foreach (string line in content.Split('\n'))
		{
			columns = System.Math.Max(columns, System.Math.Min(line.Length, perLine));
			lines += line.Length == 0 ? 1 : 1 + (line.Length - 1) / perLine;
		}
	}
}
