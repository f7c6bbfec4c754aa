using UnityEngine;

public class GameManager : MonoBehaviour
{
    public int score;

    public void AddToScore(int amount)
    {
        score += amount;
    }
}
