/*
 * Colours a card from its category data at Start. The main colour goes to the base image and the
 * action text, and the shadow and detail colours go to the shadow and background images.
 */
using UnityEngine;
using UnityEngine.UI;

public class VelrazoCard : MonoBehaviour
{
	[SerializeField] Image m_baseImage;
	[SerializeField] Image m_shadowImage;
	[SerializeField] Image m_bgImage;
    [SerializeField] Text actionText;

	[Space (12)]
	public VelrazoCategoryData m_categoryData;

    void Start ()
	{
		DecorateCard ();
	}

	public void DecorateCard ()
	{
		m_baseImage.color = m_categoryData.MainColor;
		m_shadowImage.color = m_categoryData.ShadowColor;
		m_bgImage.color = m_categoryData.DetailColor;
		actionText.color = m_categoryData.MainColor;
	}
}
