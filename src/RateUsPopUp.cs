/// <summary>
/// Asks the player to rate the app: Rate opens the review, Not now asks again later.
/// </summary>
public class RateUsPopUp : PopupBase
{
    private const int RATE_BUTTON = 0;
    private const int NOT_NOW_BUTTON = 1;

    public void OnRatePressed()
    {
        RateAppManager.Instance.OpenReview(null, null);
        ClosePopup(RATE_BUTTON);
    }

    public void OnNotNowPressed()
    {
        RateAppManager.Instance.SetAppRatedPositiveNotNow();
        ClosePopup(NOT_NOW_BUTTON);
    }

    private void ClosePopup(int buttonIndex)
    {
        RateAppManager.Instance.PopupClosed(buttonIndex);
        Close();
    }
}
