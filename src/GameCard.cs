using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Localization.Core;

public class GameCard : MonoBehaviour
{
    public GamePage gameCardData; //this is a scriptable object with the category
    public string titleKey;
    public string descriptionKey;
    public string hintKey;
    public int indexID;
    [HideInInspector]
    public VelrazoCard kCard;

    [SerializeField] SFXObject sfxOnSelected;

    private bool initialized = false;

    private void Awake()
    {
        kCard = GetComponent<VelrazoCard>();
    }

    /// <summary>
    /// The card ignores selection until it has received non-empty words.
    /// </summary>
    public void Selected()
    {
        if (initialized)
        {
            GameplayManager.Instance.selectedGameCard = this;
            GameplayManager.Instance.DecorateAll();
            sfxOnSelected.Play();
        }
    }

    //*******************************grab the content based the category

    public void UpdateCardContent()
    {
        //get the card name for the dictionary
        var cardKey = ((int)gameCardData.cardDifficulty).ToString() + "|"+ ((int)gameCardData.cardCategory).ToString() + "|"+((int)gameCardData.cardModality).ToString();

        
        var cardContent = CardManager.Instance.GetCardContent(cardKey);

        //if card content is nullOrEmpty, probably wrong language, we won't care
        if (!string.IsNullOrEmpty(cardContent))
        {
            // Words arrive as a single '|'-separated string, so a word that contains '|' would be
            // split.
            var words = cardContent.Split('|');
            gameCardData.wordList = words.ToList();
            initialized = true;
        }
        
    }
    
}
