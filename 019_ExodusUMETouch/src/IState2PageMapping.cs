/*
 * Gives the page type that shows a state type (see State2PageMapping).
 */
using System;

namespace Exodus.UMETouch
{
    public interface IState2PageMapping
    {
        Type GetPageType(Type stateType);
    }
}
