/*
 * Declares a class that has no fields, methods or behavior of its own.
 */
using UnityEngine;

public class GUIController_Windows
{
}
