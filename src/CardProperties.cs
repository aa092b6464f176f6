/*
 * Enumerations for card modality, difficulty and category, plus CATEGORYID, whose explicit values
 * run from 0 to 7; the leading zeros are plain decimal.
 */
using UnityEngine;

public enum CardModality 
{
    Talk, Act, Sounds, Sing
}

public enum CardDifficulty
{
    Family, Kids, Guru
}

public enum CardCategory
{
    Songs, Animals, Sports, VelraZo, People, World, Entertainment
}

public enum CATEGORYID
{
    ARTISTIC = 000,
    BATHROOM = 001,
    COMMON_AREAS = 002,
    ESTABLISHMENTS = 003,
    FOOD = 004,
    MARKETING = 005,
    NEIGHBORHOOD = 006,
    TRAVEL = 007,
}
