/*
 * Returns a spawned popup to its pool after timeAlive seconds. Init must run on each spawn to set
 * the pool and start the timer. Once the timer expires, the popup despawns on the following frame
 * and stays idle until Init runs again.
 */
using UnityEngine;

public class ShotPopupLifetime : MonoBehaviour {
	MeltaNix.ShotPopupPool shotPopup;
    public float timeAlive;
    private enum state
    {
        None,
        Alive,
        Dead
    };
    state currentState = state.None;

    public void Init(MeltaNix.ShotPopupPool shotPopup)
    {
        this.shotPopup = shotPopup;
        currentState = state.Alive;
    }

    float time;

    void Update()
    {
        switch (currentState)
        {
            case state.Alive:
                time += Time.deltaTime;
                if (time >= timeAlive)
                {
                    // The timer is reset here so the next spawn counts from zero.
                    time = 0;
                    currentState = state.Dead;

                }
                break;
            case state.Dead:
                shotPopup.Despawn(this.gameObject);
                currentState = state.None;
                break;
        }
    }
}
