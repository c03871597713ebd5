/*
 * Drives a child particle system through a repeating cycle of four timed phases: fade in, full
 * run, fade out and silence. UpdateState enters a phase, draws its length from that phase's
 * TimeRange and sets the starting emission. Update advances the clock, scales emission within the
 * phase and moves to the next phase when the time runs out. The emission rate set on the particle
 * system is captured once and used as the ceiling for every phase.
 */
using UnityEngine;


public enum ParticleState
{
    ParticleStart,
    ParticleStop,
    ParticleRun,
    ParticlePause
};



public class ParticleAnimation : MonoBehaviour {

    public TimeRange StartTimeRange;
    public TimeRange StopTimeRange;
    public TimeRange RunTimeRange;
    public TimeRange PauseTimeRange;

    private ParticleState m_State;
    private ParticleSystem m_ParticleSystem;
    private float m_TimeCurrent;
    private float m_TimeMax;
    private float m_maxEmission;


    void UpdateState(ParticleState state)
    {
        m_State = state;
        m_TimeCurrent = 0;
        switch (state)
        {
            case ParticleState.ParticleStart:
                m_ParticleSystem.emissionRate = 0;
                // Each phase length is a random float between the range's min and max, so
                // successive cycles vary.
                m_TimeMax = Random.Range(StartTimeRange.min, StartTimeRange.max);
                break;

            case ParticleState.ParticleStop:
                m_ParticleSystem.emissionRate = m_maxEmission;
                m_TimeMax = Random.Range(StopTimeRange.min, StopTimeRange.max);
                break;

            case ParticleState.ParticleRun:
                m_ParticleSystem.emissionRate = m_maxEmission;
                m_TimeMax = Random.Range(RunTimeRange.min, RunTimeRange.max);
                break;

            case ParticleState.ParticlePause:
                m_ParticleSystem.emissionRate = 0;
                m_TimeMax = Random.Range(PauseTimeRange.min, PauseTimeRange.max);
                break;
        }
    }

    // Use this for initialization
    void	Start () {

        m_ParticleSystem = GetComponentInChildren<ParticleSystem>();

        if (m_ParticleSystem)
        {
            m_maxEmission = m_ParticleSystem.emissionRate;

            // The integer overload of Random.Range excludes its upper bound, so the first phase is
            // Start, Stop or Run, never Pause.
            UpdateState((ParticleState)Random.Range(0, 3));
        }
        else
        {
            // Disabling the component stops Update from running when there is no particle system
            // to drive.
            enabled = false;
        }
    }
	
	// Update is called once per frame
	void			Update () {

        m_TimeCurrent += Time.deltaTime;

        // The divisions below are safe because this branch requires m_TimeMax to exceed
        // m_TimeCurrent, which is never negative. A zero-length phase ends on the next frame.
        if (m_TimeCurrent < m_TimeMax)
        {
            switch (m_State)
            {
                case ParticleState.ParticleStart:                    
                    // Linear ramp up: with m_TimeMax 2 and m_TimeCurrent 0.5, emission is a
                    // quarter of m_maxEmission.
                    float fEmissionScale = m_TimeCurrent / m_TimeMax;
                    m_ParticleSystem.emissionRate = m_maxEmission * fEmissionScale;
                    break;

                case ParticleState.ParticleStop:
                    // Mirror of the ramp up: with m_TimeMax 2 at 1.5 seconds, 1 - 0.75 leaves a
                    // quarter of full emission.
                    float fEmissionScale2 = 1.0f - (m_TimeCurrent / m_TimeMax);
                    m_ParticleSystem.emissionRate = m_maxEmission * fEmissionScale2;
                    break;

                case ParticleState.ParticleRun:
                    
                    m_ParticleSystem.emissionRate = m_maxEmission;
                    break;

                case ParticleState.ParticlePause:
                    m_ParticleSystem.emissionRate = 0;
                    break;
            }
        }
        else
        {
            // Phases run Start, Run, Stop, Pause, then back to Start. Any time past m_TimeMax is
            // dropped because UpdateState resets the clock to zero.
            switch (m_State)
            {
                case ParticleState.ParticleStart:
                    UpdateState(ParticleState.ParticleRun);
                    break;

                case ParticleState.ParticleStop:
                    UpdateState(ParticleState.ParticlePause);
                    break;

                case ParticleState.ParticleRun:
                    UpdateState(ParticleState.ParticleStop);
                    break;

                case ParticleState.ParticlePause:
                    UpdateState(ParticleState.ParticleStart);
                    break;
            }
        }



	}
}
