/*
 * Declares an Enemy subclass that adds no members of its own.
 */
using UnityEngine;

public class FlyingEnemy : Enemy
{

}
