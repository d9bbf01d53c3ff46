/// <summary>
/// Stages of a ball flight. Each value is the stage's normalized clip time x 100 (BallManager fires
/// a stage once normalizedTime passes value / 100), so the values ascend, and TIME2LATE, which
/// BallManager sets itself at the end of the flight, is declared last.
/// </summary>
public enum BALL_STATE
{
    TIME2START = 0,
    TIME2MOVE = 10,
    TIME2CAMERAMOVE = 20,
    TIME2DECISION1 = 30,
    TIME2DECISION2 = 50,
    TIME2LATE = 100,
}
