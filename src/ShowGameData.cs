/*
 * Keeps a Text showing the score, the record or the gold; any other DataType also shows gold. It
 * refreshes when enabled and whenever CheckDataEvent is raised for its own Type, and it
 * unsubscribes while disabled.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 显示分数、最高分或金币
/// </summary>
public class ShowGameData : MonoBehaviour
{
    public GameManager.DataType Type;
    private Text text;

    void Awake()
    {
        text = GetComponent<Text>();
    }

    void OnEnable()
    {
        GameManager.CheckDataEvent += Check;
        Check(Type);
    }

    void OnDisable()
    {
        GameManager.CheckDataEvent -= Check;
    }

    void Check(GameManager.DataType type)
    {
        if (type != Type) return;
        switch (Type)
        {
            case GameManager.DataType.Score:
                text.text = GameManager.Score.ToString();
                break;
            case GameManager.DataType.ScoreRecord:
                text.text = GameManager.ScoreRecord.ToString();
                break;
            default:
                text.text = GameManager.Gold.ToString();
                break;
        }
    }
}
