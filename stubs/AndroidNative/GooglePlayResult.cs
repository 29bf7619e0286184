// Stand-in for the Android Native plug-in's GooglePlayResult: whether a Google Play request
// succeeded.
public class GooglePlayResult
{
	public bool isSuccess;

	public GooglePlayResult(bool isSuccess)
	{
		this.isSuccess = isSuccess;
	}
}
