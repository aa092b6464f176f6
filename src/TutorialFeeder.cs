using UnityEngine;

public class TutorialFeeder : MonoBehaviour
{
    [SerializeField]private VelrazoCategoryData testCategoryData;
    [SerializeField]private VelrazoCard velrazoCard;
    [SerializeField]private VelrazoBackground velrazoBackground;
    [SerializeField]private VelrazoTutorial velrazoTutorial;

    void OnEnable()
    {
        Debug.LogWarning("TODO: SPAWN THE CORRECT VELRAZO CARD");
        // Every enable decorates with the serialized test category.
        Decorate(testCategoryData);
    }

    public void Decorate(VelrazoCategoryData categoryData)
    {
        // GameplayManager.Instance.selectedGameCard must already be set when this runs.
        GameplayManager.Instance.selectedGameCard.kCard.DecorateCard();
        velrazoBackground.Decorate(categoryData);
        velrazoTutorial.Decorate(categoryData);
    }
}
