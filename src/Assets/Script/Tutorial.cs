/*
 * Steps through the tutorial panels in a fixed order: move, attack, jump, skill, support, then
 * time limit. Each button method hides the current panel and shows the next one. TimeLimit hides
 * the whole tutorial and sets GameManager.startgame to true.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{

    [SerializeField] private GameObject move;
    [SerializeField] private GameObject atk;
    [SerializeField] private GameObject jump;
    [SerializeField] private GameObject skill;
    [SerializeField] private GameObject sp;
    [SerializeField] private GameObject time;

    public void Move()
    {
        move.SetActive(false);
        atk.SetActive(true);
    }

    public void Attack()
    {
        atk.SetActive(false);
        jump.SetActive(true);
    }

    public void Jump()
    {
        jump.SetActive(false);
        skill.SetActive(true);
    }

    public void Skill()
    {
        skill.SetActive(false);
        sp.SetActive(true);
    }

    public void Support()
    {
        sp.SetActive(false);
        time.SetActive(true);
    }

    public void TimeLimit()
    {
        gameObject.SetActive(false);
        GameManager.startgame = true;
    }
}
