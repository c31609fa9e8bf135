namespace Exodus.Core.States.Ufed
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Exodus.Connector;
    using Exodus.Core.Helpers;
    using Exodus.Types;

    /// <summary>
    /// The user chooses the device tool to run: the tools are the models of the device tools family.
    /// </summary>
    public class StateSelectTool : StateWithUi
    {
        public static readonly Trigger ToolSelected = new Trigger("StateSelectTool.ToolSelected");

        private readonly IPhoneModelsContainerRepository _phoneModelsContainerRepository = new PhoneModelsContainerRepository();
        private IList<IPhoneModelsContainer> _tools;

        public StateSelectTool(StateConstructionData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        /// <summary>
        /// Names of the tools that can be run.
        /// </summary>
        public List<string> GetTools()
        {
            var transferSetup = Context.TransferSetup;
            var family = DataSource.GetFamiliesList().FirstOrDefault(f => f.IsDeviceToolsFamily());

            _tools = family == null
                ? new List<IPhoneModelsContainer>()
                : _phoneModelsContainerRepository.GetListOfModelsContainers(family, Side.Source, PhoneFeatures.None, transferSetup.TransferType)
                  ?? new List<IPhoneModelsContainer>();

            return _tools.Select(tool => tool.Name).ToList();
        }

        /// <summary>
        /// The user chose a tool: it becomes the source of the tool run.
        /// </summary>
        public void SelectTool(string toolName)
        {
            var tool = (_tools ?? new List<IPhoneModelsContainer>()).FirstOrDefault(t => t.Name == toolName);
            if (tool == null)
            {
                throw new ArgumentOutOfRangeException("toolName", "The tool is not offered in this state.");
            }

            var model = tool.DefaultModel;
            var source = Context.TransferSetup.Source;
            source.Family = model.Family;
            source.ModelsContainer = tool;
            source.Model = model;
            Context.TransferSetup.SelectedToolDescriptor = new ToolDescriptor(model.AutoPk, toolName);

            Fire(ToolSelected);
        }
    }
}
