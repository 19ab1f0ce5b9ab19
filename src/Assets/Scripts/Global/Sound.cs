//the sounds that SoundManager plays by name
public enum Sound
{
    button,
    select,
    selectMis,
    mainBg
}
