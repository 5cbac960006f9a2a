using System;
using System.IO;
using Ash_Lang2.Interop;

namespace Photooptimizer.classes
{
	public static class Globals
	{
		/// <summary>
		/// Commands that carry all these bits are commands of the ainet engine.
		/// </summary>
		public const ulong ainetprefix = 0x4000000000000000UL;

		public const string HelpIDFiltersAddFolder = "filters_add_folder";

		/// <summary>
		/// Value names of the program's settings (MainWindow.LoadInt, LoadString, StoreInt,
		/// StoreString).
		/// </summary>
		public const string REG_CUT_ASPECTRATIOMODE = "CutAspectRatioMode";
		public const string REG_LASTFOLDER_LUTFOLDER = "LastFolderLutFolder";
		public const string REG_RESIZE_SIZE = "ResizeSize";
		public const string REG_ROTATE_BGCOLOR = "RotateBackgroundColor";
		public const string REG_ROTATE_MODE = "RotateMode";

		/// <summary>
		/// Ends a folder path in exactly one separator, so that StartsWith compares whole folder
		/// names: "C:\Fx" and "C:\Fx\\" both give "C:\Fx\". Null or empty gives "".
		/// </summary>
		public static string CorrectFolderName(string sFolder)
		{
			if (string.IsNullOrEmpty(sFolder))
				return "";

			return sFolder.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// The user's own effects folder, made if it is missing.
		/// </summary>
		public static string GetDefaultLutFolder(MainCommands command)
		{
			string sFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Photooptimizer", "Effects");
			Directory.CreateDirectory(sFolder);
			return CorrectFolderName(sFolder);
		}

		/// <summary>
		/// The tooltip text of a command; command 0 has none.
		/// </summary>
		public static string GetCommandTranslation(MainCommands command)
		{
			switch (command)
			{
			case 0:
				return null;
			case MainCommands.remove_file:
				return Lang._("Photooptimizer.Command.RemoveFile", "Remove file from the list");
			case MainCommands.cut:
				return Lang._("Photooptimizer.Command.Cut", "Cut");
			case MainCommands.horizontal_align:
				return Lang._("Photooptimizer.Command.HorizontalAlign", "Horizontal align");
			case MainCommands.perspective:
				return Lang._("Photooptimizer.Command.Perspective", "Perspective");
			case MainCommands.red_eye:
				return Lang._("Photooptimizer.Command.RedEye", "Red eye");
			case MainCommands.resize:
				return Lang._("Photooptimizer.Command.Resize", "Resize");
			case MainCommands.rotate:
				return Lang._("Photooptimizer.Command.Rotate", "Rotate");
			case MainCommands.effectsfolder:
				return Lang._("Photooptimizer.Command.EffectsFolder", "Effect folders");
			default:
				return command.ToString();
			}
		}
	}
}
