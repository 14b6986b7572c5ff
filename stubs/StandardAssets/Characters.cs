// Stand-ins for the standard assets' third-person character and its AI control (not their code):
// the scripts only add and enable them.
using UnityEngine;

public class ThirdPersonCharacter : MonoBehaviour { }

public class AICharacterControl : MonoBehaviour { }
