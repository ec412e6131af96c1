using System.Text;

namespace Tallowmere2
{
	/// <summary>
	/// Turns plain version notes into rich text with the database's version note colours:
	/// a line starting "# " is a heading, "## " a subheading, and "- " or "* " a bullet point.
	/// Other lines are kept as they are.
	/// </summary>
	public static class VersionNoteParser
	{
		public static string ParseNote(string note)
		{
			if (!Has.Length(note)) return string.Empty;

			Database db = Database.Global;
			string boldColorTag = db.versionNoteBoldColor.ToColorTag();
			string bold2ColorTag = db.versionNoteBold2Color.ToColorTag();
			string bulletColorTag = db.versionNoteBulletColor.ToColorTag();

			StringBuilder sb = new StringBuilder();
			string[] lines = note.ToLines();
			for (int i = 0; i < lines.Length; i++)
			{
				if (i > 0) sb.AddNewLine();

				string line = lines[i];
				string trimmed = line.TrimStart();

				if (trimmed.StartsWith("## "))
				{
					sb.Add(bold2ColorTag).Add(trimmed.Substring(3).Trim()).AddClosingColorTag();
				}
				else if (trimmed.StartsWith("# "))
				{
					sb.Add(boldColorTag).Add(trimmed.Substring(2).Trim()).AddClosingColorTag();
				}
				else if (trimmed.StartsWith("- ") || trimmed.StartsWith("* "))
				{
					// The indent before the marker is kept, so nested points stay nested.
					sb.Add(line.Substring(0, line.Length - trimmed.Length));
					sb.Add(bulletColorTag).Add("•").AddClosingColorTag().AddSpace().Add(trimmed.Substring(2));
				}
				else
				{
					sb.Add(line);
				}
			}
			return sb.ToString();
		}
	}
}
