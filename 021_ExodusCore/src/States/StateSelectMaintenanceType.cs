/*
 * Lets the user pick maintenance operations for the target phone. Entry builds the full type table
 * once, clears earlier choices, goes back if back was pressed, and otherwise filters the table to
 * the types the target model supports. The UI shows m_menuTypesNames and fills m_selectedItems
 * with indexes into it. ProcessMaintenanceTypeSelected then ORs the matching types into the
 * transfer setup's bit mask and fires MaintenanceTypesSelected.
 */
using Exodus.Connector;
using Exodus.Core.Helpers;
using Exodus.Types;

namespace Exodus.Core.States
{
	public class StateSelectMaintenanceType : StateWithUi
	{
		#region Designer Members
		public static readonly Trigger MaintenanceTypesSelected = new Trigger("StateSelectMaintenanceType.MaintenanceTypesSelected");

		public delegate void SelectRefurbishType(_maintenance_type phoneTypes);

		public string[] m_menuTypesNames;

		public struct _maintenance_type_description
		{
			public string m_name;
			public _maintenance_type m_type;
			public _maintenance_type_description(string name, _maintenance_type type)
			{
				m_name = name;
				m_type = type;
			}
		};
		private _maintenance_type_description[] m_allTypes;

		private _maintenance_type[] m_menuTypes;

		private _maintenance_type m_phoneTypes;

		/// <summary>
		/// Holds indexes into m_menuTypesNames, which line up with m_menuTypes because the same
		/// loop builds both.
		/// </summary>
		public System.Collections.Generic.List<int> m_selectedItems = new System.Collections.Generic.List<int>();
		#endregion

		#region Constructors

		#region Desgined Constructors

		public StateSelectMaintenanceType(StateConstructionData stateConstructionData)
			: base(stateConstructionData)
		{
			m_allTypes = null;
		}

		#endregion	
		#endregion	// Constructor(s)

		#region Member fields

		#region Properties

		public bool Backfired { get { return Context.BackPressed; } }

		#endregion

		#endregion

		#region Events handlers

		public override void OnStateEntry()
		{
			base.OnStateEntry();

			// Built on first entry only, so the localized names are fetched once and reused on
			// later entries.
			if (m_allTypes == null)
			{
				m_allTypes = new[]
				{
					new _maintenance_type_description(DataSource.GetString(StringId.saRepairPhone), _maintenance_type.mtRepairPhone),
					new _maintenance_type_description(DataSource.GetString(StringId.saUpdatePRL), _maintenance_type.mtUpdatePrl),
					new _maintenance_type_description(DataSource.GetString(StringId.saReadMSL), _maintenance_type.mtReadMSL),
					new _maintenance_type_description(DataSource.GetString(StringId.saRefurbish), _maintenance_type.mtRefurbishPhone),
					new _maintenance_type_description(DataSource.GetString(StringId.saRefurbishcard), _maintenance_type.mtRefurbishCard),
					new _maintenance_type_description(DataSource.GetString(StringId.saReadUserCode), _maintenance_type.mtReadUserCode),
					new _maintenance_type_description(DataSource.GetString(StringId.saInitOTAPRL), _maintenance_type.mtInitOtaPrl)
				};
			}

			m_selectedItems.Clear();
			// Cleared before the back check, so returning through this state leaves no stale
			// selection in the setup.
			Context.TransferSetup.SelectedMaintenanceTypes = 0;

			if (Context.BackPressed)
			{
				GoToPreviousState();
				return;
			}

			m_menuTypesNames = GetSupportedTypesNames();
		}
		#endregion

		public void ProcessMaintenanceTypeSelected(bool cancel)
		{
			if(cancel || m_selectedItems.Count == 0)
			{
				GoToPreviousState();
				return;
			}

			for (int i = 0; i < m_selectedItems.Count; i++)
			{
				// Each index picks one flag. For example, choosing the first and third supported
				// entries ORs both flags into the mask, and a repeated index changes nothing.
				Context.TransferSetup.SelectedMaintenanceTypes |= (ulong)m_menuTypes[m_selectedItems[i]];
			}

			MaintenanceSelected();
		}

		public bool ProcessRefurbishSelection(_maintenance_type selectedRefurbishType)
		{
			Context.TransferSetup.SelectedMaintenanceTypes = (ulong)selectedRefurbishType;
			// Replaces any earlier mask with the single refurbish type, and returns false when
			// that type converts to zero.
			return Context.TransferSetup.SelectedMaintenanceTypes > 0;
		}

		public void MaintenanceSelected()
		{
			Fire(MaintenanceTypesSelected);
		}

	    private string[] GetSupportedTypesNames()
	    {
		    m_phoneTypes = MaintenanceHelper.GetModelProvTypesAsEnum(Context.TransferSetup.Target.Model);

			var supportedTypesNames = new System.Collections.Generic.List<string>();
	        var types = new System.Collections.Generic.List<_maintenance_type>();
		    foreach (var type in m_allTypes)
		    {
				// Keeps a type when its flag overlaps the model's supported-type mask.
				if ((type.m_type & m_phoneTypes) != 0)
			    {
					supportedTypesNames.Add(type.m_name);
					types.Add(type.m_type);
			    }
		    }

		    if (supportedTypesNames.Count == 0)
		    {
				// With no supported type, null is returned and m_menuTypes keeps whatever it held
				// before.
				return null;
		    }
			m_menuTypes = types.ToArray();
		    return supportedTypesNames.ToArray();
	    }
	}
}
