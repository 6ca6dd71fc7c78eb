using UnityEngine;

namespace Data
{
	/// <summary>
	/// The single entry point that dispatches a command Category to the setter that owns it. Each
	/// setter binds its manager singleton once, when it is built.
	/// </summary>
	public class TotalDataSet
	{
		// 각 파트별 Manager
		private LessonDataSet LessonDataSetter;

		private PlayerDataSet PlayerDataSetter;

		private ScenarioDataSet ScenarioDataSetter;

		private FriendDataSet FriendDataSetter;

		/// <summary>
		/// 생성자
		/// </summary>
		public TotalDataSet()
		{
			// Constructing these setters resolves their manager singletons, so the managers must
			// exist before TotalDataSet does.
			LessonDataSetter = new LessonDataSet();
			PlayerDataSetter = new PlayerDataSet();
			ScenarioDataSetter = new ScenarioDataSet();
			FriendDataSetter = new FriendDataSet();
		}

		/// <summary>
		/// 통합 데이터 설치(정수형 출력)
		/// </summary>
		/// <param name="Category"></param>
		/// <param name="Input"></param>
		/// <param name="Arg1"></param>
		/// <param name="Arg2"></param>
		/// <param name="Arg3"></param>
		/// <returns></returns>
		public int InstallInt(string Category, int Input = int.MinValue, string Arg1 = null, string Arg2 = null, string Arg3 = null)
		{
			// Returns -9 both when the setter returns null and when its result isn't an integer.
			// Success returns null, so a successful call also yields -9.
			int result;
			string TMP = null;

			// The default int.MinValue travels as null, the same as omitting Input in Install.
			TMP = Install(Category, Input == int.MinValue ? null : Input.ToString(), Arg1, Arg2, Arg3);
			if (TMP == null)
			{
				return -9;
			}
			if (int.TryParse(TMP, out result))
			{
				return result;
			}
			else
			{
				return -9;
			}
		}

		/// <summary>
		/// 통합 데이터 설치(문자열 출력)
		/// </summary>
		/// <param name="Category"></param>
		/// <param name="Input"></param>
		/// <param name="Arg1"></param>
		/// <param name="Arg2"></param>
		/// <param name="Arg3"></param>
		/// <returns></returns>
		public string Install(string Category, string Input = null, string Arg1 = null, string Arg2 = null, string Arg3 = null)
		{
			switch (Category)
			{
				case "SetCardLesson":
					// The type code must be set before Install, because one setter instance serves
					// several categories and its Install branches on that code.
					LessonDataSetter.SetTypeCode(Category);
					return LessonDataSetter.Install(Input, Arg1, Arg2, Arg3);
				case "SetCardRetake":
					LessonDataSetter.SetTypeCode(Category);
					return LessonDataSetter.Install(Input, Arg1, Arg2, Arg3);
				case "SetCardFlagSwitch":
					LessonDataSetter.SetTypeCode(Category);
					return LessonDataSetter.Install(Input, Arg1, Arg2, Arg3);
				case "SetPlayerData":
					PlayerDataSetter.SetTypeCode(Category);
					return PlayerDataSetter.Install(Input, Arg1, Arg2, Arg3);
				case "SetAuditionData":
					PlayerDataSetter.SetTypeCode(Category);
					return PlayerDataSetter.Install(Input, Arg1, Arg2, Arg3);
				case "SetWalkData":
					PlayerDataSetter.SetTypeCode(Category);
					return PlayerDataSetter.Install(Input, Arg1, Arg2, Arg3);
				case "SetScenario":
					ScenarioDataSetter.SetTypeCode(Category);
					return ScenarioDataSetter.Install(Input, Arg1, Arg2, Arg3);
				case "SetFriend":
					FriendDataSetter.SetTypeCode(Category);
					return FriendDataSetter.Install(Input, Arg1, Arg2, Arg3);
				// An unknown Category returns null, the same result a successful install gives.
				default:
					return null;
			}
		}
	}
}
