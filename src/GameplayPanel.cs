using UnityApp.Ads;
using UnityApp.Foundation;
using UnityEngine.UI;

/// <summary>
/// The round: a tap-to-play prompt, then each tap makes the player jump.
/// </summary>
public class GameplayPanel : Panel
{
    public static bool clickToStart;

    public Player player;
    public TapToPlay tapToPlay;
    public Text scoreText;

    public override void Open()
    {
        Open(false);
    }

    /// <summary>
    /// The round goes on with its score, and the revive is paid for.
    /// </summary>
    public void OpenForRevive()
    {
        Open(true);
        SchemeManager.ChargePendingScheme();
    }

    void Open(bool revive)
    {
        if (!revive)
        {
            StatManager.ResetScore();
        }
        clickToStart = false;
        tapToPlay.gameObject.SetActive(true);
        base.Open();
    }

    public void OnMouseClicked()
    {
        if (!clickToStart)
        {
            clickToStart = true;
            tapToPlay.OnDeactive();
            GameManager.StartRound();
            player.smoothFollow.Follow(true);
        }
        player.Jump();
    }

    public void OnBackButtonPressed()
    {
        if (ModalManager.isOpenModal)
        {
            ModalManager.CloseModal();
        }
        else
        {
            ModalManager.DisplayPauseModal();
        }
    }

    void Update()
    {
        scoreText.text = StatManager.GetCurrentScore().ToString();
    }
}
