/*
 * Drives the tutorial animator and modal from UI or animation events. The Set methods record the
 * stage, and CompleteTutorialStep fires the matching animator trigger. Opening the modal freezes
 * the animator and the game state; the modal then either leaves the tutorial or restores the saved
 * stage.
 */
using UnityEngine;
using DG.Tweening;
using Localization.Core;
public class TutorialAnimatedEvents : MonoBehaviour
{
    public LocalizedObject localizedContentObject;
    public TutorialStage currentStage;
    public Animator tutAnimator;
    public CanvasGroup modalWindow;
    public GameObject tutorialMainWindow;

    private TutorialStage savedStage;

    public void TutorialModalOpen()
    {
        GameplayManager.Instance.ActivateCanvasGroup(modalWindow);
        GameplayManager.Instance.gameState = GameState.StandBy;
        // The stage is saved so ModalNo can return to it; speed 0 freezes the animator on its
        // current frame.
        savedStage = currentStage;
        currentStage = TutorialStage.StandBy;
        tutAnimator.speed = 0;
        Debug.Log("opened modla");
    }

    public void ModalYes()
    {
        // The saved stage is not restored here; the tutorial window is hidden instead.
        GameplayManager.Instance.GoBackToStart(false);
        GameplayManager.Instance.gameState = GameState.StandBy;
        GameplayManager.Instance.DeactivateCanvasGroup(modalWindow);
        tutAnimator.speed = 1f;
        tutorialMainWindow.SetActive(false);
        Debug.Log("modal yes");
    }
    public void ModalNo()
    {
        GameplayManager.Instance.DeactivateCanvasGroup(modalWindow);
        GameplayManager.Instance.gameState = GameState.OnTutorial;
        currentStage = savedStage;
        tutAnimator.speed = 1f;
        Debug.Log("modal no");
    }

    public void CanceledTutorial()
    {
        // Ignored at OnHead. In any other stage, including StandBy while the modal is open, the
        // tutorial is flagged to show again.
        if(currentStage == TutorialStage.OnHead)
        {
            return;
        }
        GameplayManager.showTutorial = true;
        GameplayManager.Instance.RemoveEventsFromTut();
        GameplayManager.Instance.gameState = GameState.StandBy;
    }

    public void CompleteTutorialStep()
    {
        switch(currentStage)
        {
            case TutorialStage.SwipeDown:
            tutAnimator.SetTrigger("TiltDownward");
            break;
            case TutorialStage.SwipeUp:
            tutAnimator.SetTrigger("TiltUpward");
            break;
            case TutorialStage.OnHead:
            // Clears both tilt triggers so that one set earlier but not yet consumed does not fire
            // later; StandBy matches no case and does nothing.
            tutAnimator.ResetTrigger("TiltUpward");
            tutAnimator.ResetTrigger("TiltDownward");
            break;
        }
    }

    public void SetSwipeDownEvent()
    {
        currentStage = TutorialStage.SwipeDown;
    }

    public void SetSwipeUp()
    {
        currentStage = TutorialStage.SwipeUp;
    }

    public void SetOnHead()
    {
        currentStage = TutorialStage.OnHead;
    }

    public void ChangeLocalizedVal(string newKey)
    {
        localizedContentObject.ChangeLocalizedValue(newKey, new string[]{string.Empty}, null);
    }
}
