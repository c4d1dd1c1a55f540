/*
 * Contract for entering and leaving a module, with each step offered as a blocking call or a
 * coroutine, plus two loading-screen flags.
 */
using System.Collections;

public interface IModuleInOutCtrl
{
    void InitSync(object[] args);
    IEnumerator InitAsync(object[] args);
    void FinilizeSync();
    IEnumerator FinilizeAsync();
    bool CanHideLoading { get; set; }
    bool IsDelayHideLoading { get; set; }
}
