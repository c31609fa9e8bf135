/*
 * Reports which maintenance operations the current phone model supports, as "True" or "False"
 * strings. Execute fetches the model through the injected delegate on every call and derives each
 * flag from the model's maintenance-type bit flags or from two model strings. It then adds five
 * output parameters to the first action's result and always returns Pass.
 */
using System.Collections.Generic;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Core.Helpers;
using Exodus.Types;
using System;

namespace Exodus.Core.States.Diagnostics
{
    public class DiagnosticsInfoExecutor : SingleActionExecutor
    {
        private const string DIAGNOSTICS_IMPL = "DiagnosticsImpl";
        private const string FLASHING_TOOL_ID = "FlashingToolIdentifier";
        
        private readonly Func<IPhoneModel> _getPhoneModel;
      
        public DiagnosticsInfoExecutor(Func<IPhoneModel> getPhoneModel)
            : base(DiagnosticsContract.DiagnosticsInfo.Id)
        {
            _getPhoneModel = getPhoneModel;
        }

        public override BPNodeResultStatusEnum Execute(IList<Tuple<AtomicAction, AtomicActionResult>> actions)
        {
            // Only the first action is read or written, and it is marked Success before any flag
            // is computed.
            actions[0].Item2.Status = AtomicActionResultStatus.Success;
            Dictionary<int, ParameterResult> values = actions[0].Item2.OperationResult.Parameters;

            // The model is fetched on each run rather than cached, so each Execute reports on
            // whatever model the delegate returns at that moment.
            var phoneModel = _getPhoneModel();

            _maintenance_type mtype = MaintenanceHelper.GetModelProvTypesAsEnum(phoneModel);

            string diagImpl = phoneModel.GetString(DIAGNOSTICS_IMPL);
            bool r707 = false;
          
            // The same local is reused for every output. Each flag is a bit test, so for example a
            // type with only mtFlashPhone and mtWipe set yields True here, False for refurbish,
            // and True for wipe.
            r707 = (mtype & _maintenance_type.mtFlashPhone) != 0;
            values.Add(DiagnosticsContract.DiagnosticsInfo.Out.HasInternalFlash, new ParameterResult
            {
                ResultStatus = ResultStatusEnum.Success,
                Value = r707.ToString()
            });

            r707 = (mtype & _maintenance_type.mtRefurbishPhone) != 0;
            // Factory reset is reported as supported when the diagnostics implementation name
            // contains "Diag_Android", even if the refurbish bit is clear.
            if (diagImpl != null && diagImpl.Contains("Diag_Android"))
            {
                r707 = true;
            }
            // The parameters are added with Dictionary.Add, so a result that already holds one of
            // these keys makes Execute throw ArgumentException.
            values.Add(DiagnosticsContract.DiagnosticsInfo.Out.IsFactoryResetSupported, new ParameterResult
            {
                ResultStatus = ResultStatusEnum.Success,
                Value = r707.ToString()
            });

            r707 = (mtype & _maintenance_type.mtWipe) != 0;
            values.Add(DiagnosticsContract.DiagnosticsInfo.Out.IsWipeSupported, new ParameterResult
            {
                ResultStatus = ResultStatusEnum.Success,
                Value = r707.ToString()
            });

            // Diagnostics count as supported whenever any implementation name is configured; a
            // null or empty string gives False.
            r707 = !string.IsNullOrEmpty(diagImpl);
            values.Add(DiagnosticsContract.DiagnosticsInfo.Out.IsDiagnosticsSupported, new ParameterResult
            {
                ResultStatus = ResultStatusEnum.Success,
                Value = r707.ToString()
            });

            // External flashing is inferred solely from a non-empty flashing tool identifier on
            // the model.
            r707 = !string.IsNullOrEmpty(phoneModel.GetString(FLASHING_TOOL_ID));
            values.Add(DiagnosticsContract.DiagnosticsInfo.Out.HasExternalFlash, new ParameterResult
            {
                ResultStatus = ResultStatusEnum.Success,
                Value = r707.ToString()
            });

            return BPNodeResultStatusEnum.Pass;
        }
    }
}
