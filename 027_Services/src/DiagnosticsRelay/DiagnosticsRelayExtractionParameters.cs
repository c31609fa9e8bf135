using Zalvetor.Logger;
using Services.Interface;

namespace Services.DiagnosticsRelay
{
    public class DiagnosticsRelayExtractionParameters : IExtractionParameters
    {
        public DiagnosticsRelayExtractionParameters()
        {
            DiagnosticsSources = DiagnosticsType.None;
            IORegSources = IORegType.None;
        }

        public DiagnosticsRelayExtractionParameters(DiagnosticsType diagnosticsSources, IORegType ioRegSources)
        {
            DiagnosticsSources = diagnosticsSources;
            IORegSources = ioRegSources;
        }

        public DiagnosticsType DiagnosticsSources { get; set; }
        public IORegType IORegSources { get; set; }
    }
}
