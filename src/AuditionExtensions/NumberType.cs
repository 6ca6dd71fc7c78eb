namespace AuditionExtensions
{
	//テキストのアニメーションで表示する数値の種類
	public enum NumberType
	{
	}
}
