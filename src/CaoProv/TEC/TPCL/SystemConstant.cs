namespace CaoProv.TEC.TPCL
{
	/// <summary>
	/// システム定数クラス
	/// </summary>
	internal class SystemConstant
	{
		#region 定数 - 定数変数

		/// <summary>定数変数 - 定数変数 - メーカー名</summary>
		public const string CON_VAR_MAKER_NAME = "@MAKER_NAME";
		/// <summary>定数変数 - バージョン</summary>
		public const string CON_VAR_VERSION = "@VERSION";
		/// <summary>定数変数 - ポート設定</summary>
		public const string CON_VAR_PORT_SETTING = "@PORT_SETTING";
		/// <summary>定数変数 - 受信データ最大待ち時間</summary>
		public const string CON_VAR_RECV_TIMEOUT = "@RECV_TIMEOUT";
		/// <summary>定数変数 - 発行モード</summary>
		public const string CON_VAR_ISSUE_MODE = "@ISSUE_MODE";
		/// <summary>定数変数 - レイアウトファイルパス</summary>
		public const string CON_VAR_LFM_FILE_PATH = "@LFM_FILE_PATH";
		/// <summary>定数変数 - 読込ＰＣ使用状況</summary>
		public const string CON_VAR_LOAD_PC_INDEX = "@LOAD_PC_INDEX";
		/// <summary>定数変数 - システムパス</summary>
		public const string CON_VAR_SYSTEM_PATH = "@SYSTEM_PATH";
		/// <summary>定数変数 - プリンタ使用</summary>
		public const string CON_VAR_USE_PRINTER = "@USE_PRINTER";
		/// <summary>定数変数 - 図形タイプ</summary>
		public const string CON_VAR_GRAPHIC_TYPE = "@GRAPHIC_TYPE";
		/// <summary>定数変数 - 制御コード</summary>
		public const string CON_VAR_CONTROL_CODE = "@CONTROL_CODE";
		/// <summary>定数変数 - プリンタステータス</summary>
		public const string CON_VAR_PRINTER_STATUS = "@PRINTER_STATUS";
		/// <summary>定数変数 - ステータス定期送信番号</summary>
		public const string CON_VAR_STATUS_AUTO_SEND_NO = "@STATUS_AUTO_SEND_NO";
		/// <summary>定数変数 - ステータス問い合わせ番号</summary>
		public const string CON_VAR_STATUS_REQ_NO = "@STATUS_REQ_NO";
		/// <summary>定数変数 - ステータス種類</summary>
		public const string CON_VAR_STATUS_TYPE = "@STATUS_TYPE";
		/// <summary>定数変数 - ステータスデータ発行予定数</summary>
		public const string CON_VAR_STATUS_ISSUE_EXPECTED_COUNT = "@STATUS_ISSUE_EXPECTED_COUNT";
		/// <summary>定数変数 - 指令送信応答データのプリンタステータス内容</summary>
		public const string CON_VAR_RESULT_CODE = "@RESULT_CODE";

		#endregion

		#region 定数 - 定数

		#region 指令 - 指令名

		/// <summary>指令名 - 発行</summary>
		public const string CON_EXC_ISSUE = "Issue";
		/// <summary>指令名 - フィード</summary>
		public const string CON_EXC_FEED = "Feed";
		/// <summary>指令名 - メッセージ取得</summary>
		public const string CON_EXC_GETMESSAGE = "GetMessage";
		/// <summary>指令名 - ステータス取得</summary>
		public const string CON_EXC_GETSTATUS = "GetStatus";
		/// <summary>指令名 - コマンド送信</summary>
		public const string CON_EXC_SENDCOMMAND = "SendCommand";
		/// <summary>指令名 - リセット</summary>
		public const string CON_EXC_RESET = "Reset";
		/// <summary>指令名 - PCセーブ設定</summary>
		public const string CON_EXC_SETPCSAVE = "SetPCSave";

		#endregion 指令 - 指令名

		#region プロパティ - 定数変数

		/// <summary>オプションキー - ポート設定</summary>
		public const string OPTION_KEY_CONN = "Conn";
		/// <summary>オプションキー - 受信データ最大待ち時間</summary>
		public const string OPTION_KEY_TIMEOUT = "Timeout";
		/// <summary>オプションキー - 発行モード</summary>
		public const string OPTION_KEY_ISSUE_MODE = "IssueMode";
		/// <summary>オプションキー - レイアウトファイルパス</summary>
		public const string OPTION_KEY_LFM_FILE_PATH = "LfmFilePath";
		/// <summary>オプションキー - 読込ＰＣ使用状況</summary>
		public const string OPTION_KEY_LOAD_PC_INDEX = "LoadPCIndex";
		/// <summary>オプションキー - システムパス</summary>
		public const string OPTION_KEY_SYSTEM_PATH = "SystemPath";
		/// <summary>オプションキー - プリンタ使用</summary>
		public const string OPTION_KEY_USE_PRINTER = "UsePrinter";
		/// <summary>オプションキー - 図形タイプ</summary>
		public const string OPTION_KEY_GRAPHIC_TYPE = "GraphicType";
		/// <summary>オプションキー - 制御コード</summary>
		public const string OPTION_KEY_CONTROL_CODE = "ControlCode";

		#endregion プロパティ - 定数変数

		#region 拡張メソッド - 根拠資料 - 送受信データ構造

		/// <summary>拡張メソッド - 根拠資料 - 送受信データ構造 - プリンタを使う場合の発行モード</summary>
		public enum IssueMode
		{
			/// <summary>送信同期</summary>
			SendSync = 1,
			/// <summary>発行同期</summary>
			IssueSync = 2,
		}

		/// <summary>拡張メソッド - 根拠資料 - 送受信データ構造 - プリンタステータスの値</summary>
		public enum MessageNumber
		{
			/// <summary>プリンタステータス</summary>
			PrinterStatus = 1,
			/// <summary>その他のステータス</summary>
			OtherStatus = 2,
		}

		#endregion 拡張メソッド - 根拠資料 - 送受信データ構造

		#region 簡易型 - デフォルト値

		/// <summary>簡易型 - デフォルト値 - 発行モード</summary>
		public const int CON_DEFAULT_VAL_ISSUE_MODE = 1;
		/// <summary>簡易型 - デフォルト値 - 切断間隔時間</summary>
		public const int CON_DEFAULT_VAL_CUT_INTERVAL = 0;
		/// <summary>簡易型 - デフォルト値 - 通信切断時の切断時間</summary>
		public const int CON_DEFAULT_VAL_CUTTING = 0;
		/// <summary>簡易型 - デフォルト値 - リセットの種類</summary>
		public const int CON_DEFAULT_VAL_RESET_TYPE = 0;
		/// <summary>簡易型 - デフォルト値 - 放置時間</summary>
		public const int CON_DEFAULT_VAL_WAIT = 3;
		#endregion 簡易型 - デフォルト値

		#region 簡易型 - 最小値
		/// <summary>簡易型 - 最小値 - ActiveXのInit関数、オプションキー「IssueMode」に指定可能な最小値</summary>
		public const int CON_MIN_VAL_ISSUE_MODE = 1;
		#endregion 簡易型 - 最小値

		#region 簡易型 - 最大値
		/// <summary>簡易型 - 最大値 - ActiveXのInit関数、オプションキー「IssueMode」に指定可能な最大値</summary>
		public const int CON_MAX_VAL_ISSUE_MODE = 2;
		#endregion 簡易型 - 最大値

		#region ステータスに関する文字列位置

		/// <summary>ステータスに関する文字列位置 - ステータス種類の開始位置</summary>
		public const int CON_STATUS_TYPE_START_INDEX = 2;
		/// <summary>ステータスに関する文字列位置 - ステータス種類の長さ</summary>
		public const int CON_STATUS_TYPE_LENGTH = 1;
		/// <summary>ステータスに関する文字列位置 - ステータス番号の開始位置</summary>
		public const int CON_STATUS_NO_START_INDEX = 0;
		/// <summary>ステータスに関する文字列位置 - ステータス番号の長さ</summary>
		public const int CON_STATUS_NO_LENGTH = 2;
		/// <summary>ステータスに関する文字列位置 - ステータスデータ発行予定数の開始位置</summary>
		public const int CON_STATUS_ISSUE_EXPECTED_COUNT_START_INDEX = 3;
		/// <summary>ステータスに関する文字列位置 - ステータスデータ発行予定数の長さ</summary>
		public const int CON_STATUS_ISSUE_EXPECTED_COUNT_LENGTH = 4;

		#endregion ステータスに関する文字列位置

		#region 動作ログに関する戻り値

		/// <summary>動作ログに関する戻り値 - プリンタステータスをグローバル変数に取り込み済みの場合</summary>
		public const long CON_RESULT_CODE_PRINTER_STATUS = 2148140110;

		#endregion 動作ログに関する戻り値

		#region 指令に関する値

		/// <summary>指令に関する値 - CaoManagedProvRobotのIssueメソッドのオプションに指定する引数値を取得するための配列のインデックス値 - 発行件数</summary>
		public const int CON_EXC_ISSUE_OPTION_INDEX_ISSUE_COUNT = 0;
		/// <summary>指令に関する値 - CaoManagedProvRobotのIssueメソッドのオプションに指定する引数値を取得するための配列のインデックス値 - 切断間隔</summary>
		public const int CON_EXC_ISSUE_OPTION_INDEX_CUT_INTERVAL = 1;
		/// <summary>指令に関する値 - CaoManagedProvRobotのAbortメソッドのオプションに指定する引数値を取得するための配列のインデックス値 - リセットの種類</summary>
		public const int CON_EXC_RESET_OPTION_INDEX_RESET_TYPE = 0;
		/// <summary>指令に関する値 - CaoManagedProvRobotのAbortメソッドのオプションに指定する引数値を取得するための配列のインデックス値 - 通信前の待ち時間</summary>
		public const int CON_EXC_RESET_OPTION_INDEX_WAIT = 1;
		/// <summary>指令に関する値 - 送信バッファ数取得関数の待ち時間</summary>
		public const int CON_VAL_GET_SEND_BUFF_COUNT_WAIT_MILLISECOND = 5000;

		#endregion 指令に関する値
		#endregion 定数 - 定数
	}
}
