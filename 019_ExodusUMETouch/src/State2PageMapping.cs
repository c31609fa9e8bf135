/*
 * Holds a one-to-one lookup from workflow state types to the page types that display them.
 * Subclasses fill the lookup in their constructors, and GetPageType then resolves the page for a
 * given state.
 */
using System;
using System.Collections.Generic;
using Exodus.Core.States;
using Exodus.Core.States.Connect;
using Exodus.Core.States.Diagnostics;
using Exodus.Core.States.InitializationStates;
using Exodus.Core.States.Operations;
using Exodus.Core.States.Ufed;
using Exodus.UMETouch.Pages;
using Exodus.UMETouch.Pages.Connection;
using Exodus.UMETouch.Pages.Diagnostics;
using Exodus.UMETouch.Pages.InitializationStates;
using Exodus.UMETouch.Pages.States.Operations;
using Exodus.UMETouch.Pages.UserManagement;
using Exodus.UMETouch.Pages.Setup;
using Exodus.UMETouch.Pages.UFED;

namespace Exodus.UMETouch
{
    public class State2PageMapping: IState2PageMapping
    {
        private readonly IDictionary<Type, Type> _state2pageMapping;

        public State2PageMapping()
        {
            _state2pageMapping = new Dictionary<Type, Type>();
        }

        public void MapStateToPage(Type stateType, Type pageType)
        {
            // Dictionary.Add throws ArgumentException if a state type is mapped twice, so each
            // state may appear only once across a class and its bases.
            _state2pageMapping.Add(stateType, pageType);
        }

        public void MapStateToPage<TS, TP>() where TS : StateWithUi
                                             where TP : UIPageBase
        {
            _state2pageMapping.Add(typeof(TS), typeof(TP)); 
        }

        public Type GetPageType(Type stateType)
        {
            // Throws KeyNotFoundException for a state that was never mapped.
            return _state2pageMapping[stateType];
        }
    }
}
