//the events posted and listened to through ObServerDispatcher
public enum EventID
{
    show_combo_hit,
    enemy_dead,
    load_hp_boss,
    show_hp_boss,
    no_action,
    action,
    blodd_effect,
    hide_blood_eff,
    StartGame,
    result_victory,
    result_lose,
    result_timeover,
    Pause_Game,
    Resume_Game,
    Restart_Game,
    enemy_showKiller
}
