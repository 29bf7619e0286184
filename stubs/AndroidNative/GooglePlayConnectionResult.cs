// Stand-in for the Android Native plug-in's GooglePlayConnectionResult: the outcome of a sign-in.
public class GooglePlayConnectionResult
{
	public GP_GamesActivityResultCodes code;

	public GooglePlayConnectionResult(GP_GamesActivityResultCodes code)
	{
		this.code = code;
	}

	public bool IsSuccess
	{
		get { return code == GP_GamesActivityResultCodes.RESULT_OK; }
	}
}
