using UnityEngine;

/// <summary>
/// Helpers of the game's labels: fitting a TextMesh into its box, and the TextMesh or Animator of an
/// object.
/// </summary>
public static class TextMeshExtensions
{
	/// <summary>
	/// Fits the text into the box of the collider on its own object; a label without a collider is
	/// left as it is. With wrapLines the words go onto as many rows as the box's width needs, in
	/// languages whose words are separated by spaces (LanguageManager.hasWhiteSpaces); with shrink
	/// characterSize gets smaller, step by step, until the text fits. A text that already fits keeps
	/// its size.
	/// </summary>
	public static void AdjustFontSize(this TextMesh textMesh, bool wrapLines, bool shrink)
	{
		Collider box = textMesh.GetComponent<Collider>();
		if(box == null)
		{
			return;
		}
		Vector3 boxSize = box.bounds.size;
		Renderer renderer = textMesh.GetComponent<Renderer>();
		string[] words = textMesh.text.Split(new char[]{' ', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);

		for(int step = 0; step < 100; step++)
		{
			if(wrapLines && LanguageManager.hasWhiteSpaces)
			{
				textMesh.text = wrap(textMesh, renderer, words, boxSize.x);
			}
			Vector3 size = renderer.bounds.size;
			if(!shrink || (size.x <= boxSize.x && size.y <= boxSize.y))
			{
				return;
			}
			textMesh.characterSize *= 0.9f;
		}
	}

	/// <summary>
	/// Puts the words onto rows, starting a new row where the next word would pass the width.
	/// </summary>
	static string wrap(TextMesh textMesh, Renderer renderer, string[] words, float width)
	{
		string text = string.Empty;
		string row = string.Empty;
		foreach(string word in words)
		{
			textMesh.text = row == string.Empty ? word : row + " " + word;
			if(row != string.Empty && renderer.bounds.size.x > width)
			{
				text += row + "\n";
				row = word;
			}
			else
			{
				row = textMesh.text;
			}
		}
		return text + row;
	}

	public static TextMesh TextMesh(this GameObject gameObject)
	{
		return gameObject.GetComponent<TextMesh>();
	}

	public static TextMesh TextMesh(this Transform transform)
	{
		return transform.GetComponent<TextMesh>();
	}

	public static Animator Animator(this Transform transform)
	{
		return transform.GetComponent<Animator>();
	}
}
