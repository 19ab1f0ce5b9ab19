using System.Collections.Generic;

//one wave of a mission: the enemy prefab names (Syvaza/Gameplay/Enemy/<name>) spawned together
public class Wave
{
    public List<string> listEnemy = new List<string>();
}
