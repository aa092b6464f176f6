/*
 * Each time it is enabled, styles the tutorial from the selected game card, decorating the card
 * itself and passing its category data to the background and tutorial views.
 */
using UnityEngine;

public class TutorialFeeder : MonoBehaviour
{
    [SerializeField]private VelrazoCategoryData testCategoryData;
    [SerializeField]private VelrazoCard velrazoCard;
    [SerializeField]private VelrazoBackground velrazoBackground;
    [SerializeField]private VelrazoTutorial velrazoTutorial;

    void OnEnable()
    {
        // Every enable decorates with the chosen card's category.
        Decorate(GameplayManager.Instance.selectedGameCard.kCard.m_categoryData);
    }

    public void Decorate(VelrazoCategoryData categoryData)
    {
        GameplayManager.Instance.selectedGameCard.kCard.DecorateCard();
        velrazoBackground.Decorate(categoryData);
        velrazoTutorial.Decorate(categoryData);
    }
}
