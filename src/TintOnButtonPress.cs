/*
 * Tints an Image while a button is pressed and restores its starting color on release. If no Image
 * is set, it tints a Text instead; the Image wins when both are assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class TintOnButtonPress : EffectOnButtonPressed
{
    [SerializeField]Color m_tintColor;
    [SerializeField]Image m_image;
    [SerializeField]Text m_tmpSprite;
    Color initialColor;

    void Start()
    {
        if(m_image != null){
            // Captured once in Start, so color changes made later by other code are undone on
            // release.
            initialColor = m_image.color;
        }else if(m_tmpSprite != null){
            initialColor = m_tmpSprite.color;
        }
    }
    public override void OnPressed()
    {
        if(m_image != null){
            m_image.color = m_tintColor;
        }else if(m_tmpSprite != null){
            m_tmpSprite.color = m_tintColor;
        }
    }

    public override void OnReleased()
    {
        if(m_image != null){

            m_image.color = initialColor;
        }else if(m_tmpSprite != null){
            m_tmpSprite.color = initialColor;
        }
    }
}
