/*
 * Declares ButtonData, a ControlData subtype that adds no members.
 */
using ConfigEngine;

namespace QBFormNavBar.Model
{
    public class ButtonData : ControlData
    {
    }
}
