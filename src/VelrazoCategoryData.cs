/*
 * Holds one category's localisation keys and five colours as an asset, with every field serialized
 * privately and exposed only through read-only properties, so runtime code can read but not change
 * them.
 */
using UnityEngine;

/// <summary>
/// Adds a Velrazo/Category entry to the asset creation menu, with new files named CategoryZZ by
/// default.
/// </summary>
[CreateAssetMenu(fileName = "CategoryZZ", menuName = "Velrazo/Category", order = 1)]
public class VelrazoCategoryData : ScriptableObject
{
	[SerializeField] string m_CategoryKey;
	public string CategoryKey => m_CategoryKey;

	[SerializeField] string m_gameActionKey;
	public string ActionKey => m_gameActionKey;

	[SerializeField] Color m_MainColor;
	public Color MainColor => m_MainColor;
	[SerializeField] Color m_ShadowColor;
	public Color ShadowColor => m_ShadowColor;
	[SerializeField] Color m_DetailColor;
	public Color DetailColor => m_DetailColor;
	[SerializeField] Color m_BgColor;
	public Color BGColor => m_BgColor;

	[SerializeField] Color m_BgTextureColor;
	public Color BGTextureColor => m_BgTextureColor;

	[SerializeField] string m_DescriptionKey;
	public string DescriptionKey => m_DescriptionKey;

	[SerializeField] string m_DescriptionHintKey;
	public string DescriptionHintKey => m_DescriptionHintKey;

}
