/*
 * When clicked, switches the season pack to its selected season, raises an event so listeners can
 * react, then triggers the closing animation.
 */
using UnityEngine;
using RoboRyanTron.Unite2017.Events;

public class SeasonCloser : MonoBehaviour {

    [SerializeField] private KZSeasonPack seasonPack;
    [SerializeField] private GameEvent OnChangedSeason;
    [SerializeField] private Animator m_anim;

    public void OnClicked() {
        seasonPack.ChangeSeason(seasonPack.SelectedSeason);
        OnChangedSeason.Raise();
        m_anim.SetTrigger("disappear");
    }
}
