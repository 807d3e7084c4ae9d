/*
 * Persistent singleton that holds game data shared across scenes; Awake keeps the first instance
 * through scene loads and destroys any later duplicate's GameObject.
 */
using System.Collections.Generic;
public class LevelGame : Singleton<LevelGame>
{
    [UnityEngine.HideInInspector]
    public Snake snake;
    public List<ModelApp> listApp = new List<ModelApp>();

    [UnityEngine.HideInInspector]
    public int bestScore;
    [UnityEngine.HideInInspector]
    public bool isCheckDialog;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != null)
        {
            Destroy(gameObject);
        }
    }
}
