// Stand-in for RigidBodyFollow (namespace FirstN64), a helper that only a field of the worm
// names; nothing calls it. Not the original; see README.
using UnityEngine;

namespace FirstN64
{
	public class RigidBodyFollow : MonoBehaviour { }
}
