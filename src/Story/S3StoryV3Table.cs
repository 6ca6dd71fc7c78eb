/*
 * Holds the lookup tables for a story script: name-keyed dictionaries of positions, characters,
 * textures, sounds and flags, plus ordered lists of commands and log entries, along with the small
 * record classes stored in them. The constructor seeds a single "Default" position. ClearTables
 * empties the tables except Commands and seeds two edge positions for each character the manager
 * holds. Sound records split their file name into a base name and an asset type when constructed.
 */
using UnityEngine;
using System.Collections.Generic;
using fentaNor;
using Story;
using System;
using Network;

namespace Story
{
	public class S3StoryV3Table
	{
		public Dictionary<string , S3StoryV3TableDef_Position> Positions = null;
		public Dictionary<string , S3StoryV3TableDef_Characters> Characters = null;
		public Dictionary<string , S3StoryV3TableDef_Textures> Textures = null;
		public Dictionary<string , S3StoryV3TableDef_Sounds> Sounds = null;
		public Dictionary<string , S3StoryV3TableDef_Flags> Flags = null;
		S3StoryV3Manager Manager = null;

		public List<S3StoryV3TableDef_Commands> Commands = null;
		public List<S3StoryV3TableDef_Logs> Logs = null;

		public S3StoryV3Table(S3StoryV3Manager manager)
		{
			Manager = manager;
			Positions = new Dictionary<string , S3StoryV3TableDef_Position>();
			Characters = new Dictionary<string , S3StoryV3TableDef_Characters>();
			Textures = new Dictionary<string , S3StoryV3TableDef_Textures>();
			Sounds = new Dictionary<string , S3StoryV3TableDef_Sounds>();
			Flags = new Dictionary<string, S3StoryV3TableDef_Flags>();
			Commands = new List<S3StoryV3TableDef_Commands>();
			Logs = new List<S3StoryV3TableDef_Logs>();

			// The default position ends up at x 0.5, y 0.0, order 0 through
			// S3StoryV3TableDef_Default.
			Positions.Add("Default",					new S3StoryV3TableDef_Position() );

			Positions["Default"].S3StoryV3TableDef_Default();
		}

		public void ClearTables()
		{
			// This also drops the "Default" entry added by the constructor, which is not put back
			// here.
			this.Positions.Clear();

			// With 3 characters this adds six keys: Position_Rightest_Possible_0 to _2 at x 1.0
			// and Position_Leftest_Possible_0 to _2 at x 0.0, all at y 0.0 and order 190.
			for( Int32 i = 0; i < this.Manager.Objects.Characters.Count; i++ )
			{
				this.Positions.Add("Position_Rightest_Possible_" + i.ToString(), new S3StoryV3TableDef_Position("Position_Rightest_Possible_" + i.ToString(), "Character", 1.0f, 0.0f, 190));
				this.Positions.Add("Position_Leftest_Possible_" + i.ToString(), new S3StoryV3TableDef_Position("Position_Leftest_Possible_" + i.ToString(), "Character", 0.0f, 0.0f, 190));
			}

			this.Characters.Clear();
			this.Textures.Clear();
			this.Sounds.Clear();
			this.Flags.Clear();
			// Commands is not cleared, so its entries survive this call.
			this.Logs.Clear();
		}
	}

	public class S3StoryV3TableDef_Position
	{
		public String PositionName;
		public String Type;
		public float PosX;
		public float PosY;
		public Int32 Order;

		/// <summary>
		/// Defaults are null names and -1 for both coordinates and the order.
		/// </summary>
		public S3StoryV3TableDef_Position( String name = null, String type = null, float x = -1, float y = -1, Int32 order = -1 )
		{
			this.PositionName = name;
			this.Type = type;
			this.PosX = x;
			this.PosY = y;
			this.Order = order;
		}

		public void S3StoryV3TableDef_Default()
		{
			this.PositionName = "Default";
			this.Type = "Default";
			this.PosX = 0.5f;
			this.PosY = 0.0f;
			this.Order = 0;
		}
	}

	public class S3StoryV3TableDef_Characters
	{
		public String CharaName;
		public String TextName;
		public float Scale;
		public String FileName;
		public String Type;
		public String TitleColor;
		public int Flag_is_open;

		public S3StoryV3TableDef_Characters(String charaname = null, String textname = null, String titlecolor = null, float scale = 0.1f, String filename = null, String type = null)
		{
			this.CharaName = charaname;
			this.TextName = textname;
			this.TitleColor = titlecolor;
			this.Scale = scale;
			this.FileName = filename;
			this.Type = type;
			this.Flag_is_open = 0;
		}
	}

	public class S3StoryV3TableDef_Textures
	{
		public String LabelName;
		public float	Scale;
		public String FileName;
		public String SubName;
		public String Type;

		public S3StoryV3TableDef_Textures(String labelname = null, float scale = 0.1f, String filename = null, String subname = null, String type = null)
		{
			this.LabelName = labelname;
			this.Scale = scale;
			this.FileName = filename;
			this.SubName = subname;
			this.Type = type;
		}
	}

	public class S3StoryV3TableDef_Flags
	{
		public String FlagName;
		public Int32 Value;

		public S3StoryV3TableDef_Flags(String flagname = null, Int32 value = -1)
		{
			this.FlagName = flagname;
			this.Value = value;
		}
	}

	public class S3StoryV3TableDef_Sounds
	{
		public String LabelName;
		public String TitleName;
		public String Type;
		public String FileName;

		public String PureFileName;
		public AssetType PureFileType;

    public S3StoryV3TableDef_Sounds(String labelname = null, String titlename = null, String type = null, String filename = null)
		{
			this.LabelName = labelname;
			this.TitleName = titlename;
			this.Type = type;
			this.FileName = filename;

			this.PureFileName = null;
			this.PureFileType = AssetType.Default;
			// Without a file name, PureFileName stays null and PureFileType stays
			// AssetType.Default.
			if(filename != null)
			{
				AnalyzeFileName();
			}
		}

		/// <summary>
		/// Takes the text after the last dot as the extension: "voice_01.wav" gives PureFileName
		/// "voice_01" and SoundWAV. The match is case-sensitive, so "bgm.MP3" keeps
		/// AssetType.Default, and a name with no dot such as "bgm" uses the whole name as the
		/// extension and also keeps Default.
		/// </summary>
		public void AnalyzeFileName()
		{
			// asdf.mp3 -> asdf
			char[] delimiterChars = { '.' };
			string[] arrSplitString = FileName.Split ( delimiterChars );

			string keyword = "." + arrSplitString[arrSplitString.Length-1];

			// Splitting on the dot plus extension and keeping part 0 drops the extension, so
			// "a.b.mp3" gives "a.b" and "bgm" stays "bgm".
			PureFileName = FileName.Split (new string[]{keyword}, StringSplitOptions.None)[0];

			if (string.Compare("mp3", arrSplitString[arrSplitString.Length-1]) == 0)
			{
				PureFileType = AssetType.SoundMP3;
			}
			if (string.Compare("wav", arrSplitString[arrSplitString.Length-1]) == 0)
			{
				PureFileType = AssetType.SoundWAV;
			}
		}
	}

	public class S3StoryV3TableDef_Commands
	{
		private const int ArgCount = 6;

		public String	Command;
		public String[]	Arg;
		public String	Text;

		/// <summary>
		/// Arg always has six slots. When arg is given, its first six entries are copied, null ones
		/// become empty strings and any beyond six are ignored; when arg is null, all six slots
		/// stay null.
		/// </summary>
		public S3StoryV3TableDef_Commands(String command = null, String[] arg = null, String text = null)
		{
			this.Command = command;
			this.Arg = new String[ArgCount];
			if (null != arg)
			{
				for (int i = 0; i < ArgCount; i++)
				{
					this.Arg[i] = arg[i];
					if(Arg[i] == null)
						Arg[i] = String.Empty;
				}
			}
			this.Text = text;
		}

		/// <summary>
		/// Formats the command as one string: Command "Show", Arg "a", "b" and four empty slots,
		/// and Text "hi" give Show:{a,b,,,,}, Text[hi]; null slots print as empty.
		/// </summary>
		public String GetTotalCommand()
		{
			String totalCommand = String.Empty;

			totalCommand = Command + ":{" + this.Arg[0] + "," + this.Arg[1] + "," + this.Arg[2] + "," + this.Arg[3] + "," + this.Arg[4] + "," + this.Arg[5] + "}, Text[" + this.Text + "]";

			return totalCommand;
		}
	}

	public class S3StoryV3TableDef_Logs
	{
		public String VoiceLink;
		public String Title;
		public String Message;
		public Int32 TargetUnitID;

		/// <summary>
		/// TargetUnitID defaults to -1 and the three strings to null.
		/// </summary>
		public S3StoryV3TableDef_Logs(String title = null, String message = null, String voicelink = null, Int32 targetunitid = -1)
		{
			this.Title = title;
			this.Message = message;
			this.VoiceLink = voicelink;
			this.TargetUnitID = targetunitid;
		}
	}
}
