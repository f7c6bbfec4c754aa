// Stand-in for the Easy Transitions asset (third-party, not rebuilt here): a transition's settings, which
// nothing here reads.
using UnityEngine;

namespace EasyTransition
{
    public class TransitionSettings : ScriptableObject
    {
    }
}
