/*
 * Two text helpers for skill descriptions. One puts a given string after every line break, and the
 * other swaps each "-line" marker for a row of dashes sized to a label width.
 */
using UnityEngine;
using System;
using System.Linq;

public partial class DebugAPIPageManager : ManagerPageBase
{

	private partial class PageAddChara : PageBase
	{
		public string FixSkillDescription (string checkDescription, string insertString)
		{
			if (!checkDescription.Contains ("\n")) {
				return checkDescription;
			}
			var nc = new System.Text.StringBuilder (checkDescription);
			var insertStr = "\n";
			var start = nc.ToString ().IndexOf (insertStr);
			while (start >= 0) {
				// Inserting at start + 1 puts the text right after the newline, and the next
				// search starts there, so "a\nb" with "  " becomes "a\n  b".
				nc.Insert (start + 1, insertString);
				var next = start + insertStr.Length;
				if (next < nc.Length) {
					start = nc.ToString ().IndexOf(insertStr, next);
				} else {
					break;
				}
			}
			return nc.ToString();
		}

		private void FormatSkillDescription(System.Text.StringBuilder editStrBuilder, float labelWidth = 0)
		{
			if (labelWidth == 0)
			{
				return;
			}

			const float textSize = 9.8f;
			float cTextSize = textSize;
			if (cTextSize <= 0)
			{
				cTextSize = 1;
			}
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Each dash counts as 9.8 units wide, so a width of 98 gives 10 dashes and a newline.
			// A width of 0 returns early and leaves the markers in place.
			int maxSize = (int)(labelWidth / cTextSize);

			for (int i = 0; i < maxSize; i++)
			{
				sb.Append("-");
			}
			sb.Append("\n");
			editStrBuilder.Replace("-line", sb.ToString());
		}
	}

}
