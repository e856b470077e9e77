/*
 * A state-machine state with enter and exit hooks, a transition test and its successor state.
 */
using UnityEngine;

namespace WellFired.Shared.StateMachine
{
  public interface IState
  {
    void OnEnterState();
    void OnExitState();
    bool CanTransition();
    IState GetNextState();
  }
}
