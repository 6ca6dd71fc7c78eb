/*
 * A clickable menu row that sends its stored ValueData or TextData to the manager. ConnectObject
 * must run first, because it sets Manager and finds the label under BasicButton.
 */
using UnityEngine;
using UnityEngine.UI;
using fentaNor;

namespace Story
{
	public class S3StoryV3BasicRow : MonoBehaviour
	{
		public S3StoryV3Manager Manager;
		public int row_number;
		public TextController ButtonText;
		public string TextData;
		public int ValueData;

		public void ReFresh()
		{
			TextData = string.Empty;
			ValueData = 0;
		}
		public void Click_AreaTest_AreaPart()
		{
			Manager.GenerateFileNameItemByTable(1, ValueData);
		}
		public void Click_AreaTest_CharaPart()
		{
			Manager.GenerateFileNameItemByTable(2, ValueData);
		}
		public void Click_AreaTest_FileNamePart()
		{
			if(Util.isDebug)
				Debug.Log("<color=\"yellow\">Try to Connect Online AreaTalk File:" + TextData + "</color>");
			// Loads the story named by TextData in mode 1, then hides the area test box.
			Manager.Click_LoadStory(1, TextData);
			Manager.Objects.AreaTestBox.SetActive(false);
		}
		
		public void ConnectObject(S3StoryV3Manager Manage)
		{
			Manager = Manage;
			ButtonText = transform.Find("BasicButton").transform.Find("BasicButtonText").gameObject.GetComponent<TextController>();
		}
	}
}
