/// <summary>
/// Methods to set up and start a loading step, then check for completion or an error.
/// </summary>
public interface ILoadingOperation
{
    bool IsLoadingDone();
    System.Exception GetLoadingError();
    void StartLoading();
    void Init();
}
