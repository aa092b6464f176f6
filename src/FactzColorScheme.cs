/*
 * Serializable bundle of inspector-set colors and fill-bar sprites, exposed read-only.
 * ChangeSeasonButton uses one bundle for each season state to color its texts and swap its slider
 * sprites.
 */
using System;
using UnityEngine;

[Serializable]
public class FactzColorScheme
{
    [SerializeField]
    private Color titleColor;

    [SerializeField]
    private Color redColor;

    [SerializeField]
    private Sprite fillbarBack;

    [SerializeField]
    private Sprite fillbarFront;

    public Color TitleColor
    {
        get
        {
            return titleColor;
        }
    }

    public Color RedColor
    {
        get
        {
            return redColor;
        }
    }

    public Sprite FillBarBack
    {
        get
        {
            return fillbarBack;
        }
    }

    public Sprite FillBarFront
    {
        get
        {
            return fillbarFront;
        }
    }
}
