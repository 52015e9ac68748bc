// Stand-in for TextMesh Pro: a text's string, alpha and rect, only as the scripts in src/ use them.
using UnityEngine;

namespace TMPro
{
	public class TMP_Text
	{
		public string text;
		public float alpha = 1;
		public RectTransform rectTransform = new RectTransform();
	}
}
