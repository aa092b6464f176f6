/*
 * Asset describing one card page: its difficulty, category and modality, which GameCard joins into
 * the dictionary key, and a word list filled at runtime.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "NewGamePage", menuName = "Gameplay/Game Page")]
[System.Serializable]
public class GamePage : ScriptableObject
{
    [HideInInspector]
    [SerializeField]
    public string id;
    [SerializeField]
    public CardDifficulty cardDifficulty;

    [SerializeField]
    public CardCategory cardCategory;

    [SerializeField]
    public CardModality cardModality;
    [SerializeField]
    public List<string> wordList = new List<string>();
}
