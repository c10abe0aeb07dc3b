/*
 * Declares an empty class that has no members or behaviour.
 */
using UnityEngine;

public class GameController_Storage
{
}
