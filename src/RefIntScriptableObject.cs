/*
 * Asset holding one integer: it is written through SetValue and read through Value, so components
 * can share it by referencing the same asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RefInt", menuName = "UTIL/refInt")]
public class RefIntScriptableObject : ScriptableObject {

    [SerializeField]
    private int m_value;

    public int Value {
        get { return m_value; }
    }

    public int SetValue {
        set { m_value = value; }
    }
}
