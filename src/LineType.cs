namespace LanraRel.net
{
	/// <summary>
	/// インターフェースファイル
	/// </summary>
	public enum LineType{
		/// <summary>
		/// http形式の回線を意味する
		/// </summary>
		Http = 0,
		
		/// <summary>
		/// ftp形式の回線を意味する
		/// </summary>
		Ftp = 1
	}
}
