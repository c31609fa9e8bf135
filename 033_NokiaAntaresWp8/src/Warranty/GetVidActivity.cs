/*
 * Gets an identifier through a warranty check request. The device generates a TIA challenge, and
 * its identity values and a service tag are read. These are filled into an XML request and sent,
 * and the text of the response's tiaId element is returned. Each step runs in turn through the
 * injected action context with the same cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Nokia.Antares.Warranty.WarrantyCheck;
using Nokia.Antares.Command;
using Nokia.Antares.Query;
using Nokia.Antares.Wp8.PhoneInfo;

namespace Nokia.Antares.Wp8.Warranty
{
    using Nokia.Antares.Contract;
    
    [Wp8Contract]
    [Nokia.Antares.Warranty.WarrantyContract]
    public sealed class GetVidActivity : Activity.Activity<string>
    {
        [Dependency]
        internal IActionContext ActionContext = null;
        
        /// <summary>
        /// The TIA request template.
        /// </summary>
        private readonly string requestPatternTia = String.Concat(
            "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?> ", Environment.NewLine,
            "<DeviceInfo>", Environment.NewLine,
            "<serialNumber>{0}</serialNumber>", Environment.NewLine,
            "<productCode>{2}</productCode>", Environment.NewLine,
            "<tia>", Environment.NewLine,
            "<productCode>{2}</productCode>", Environment.NewLine,
            "<softwareVersion>{3}</softwareVersion>", Environment.NewLine,
            "<verification>", Environment.NewLine,
            "<productType>{4}</productType>", Environment.NewLine,
            "<hardwareId>{5}</hardwareId>", Environment.NewLine,
            "<publicId>{6}</publicId>", Environment.NewLine,
            "</verification>", Environment.NewLine,
            "<serviceTag>{7}</serviceTag>", Environment.NewLine,
            "<serviceTagGenerationErrorCode>{8}</serviceTagGenerationErrorCode>", Environment.NewLine,
            "<challenge>{1}</challenge>", Environment.NewLine,
            "</tia>", Environment.NewLine,
            "</DeviceInfo>");
    
        /// <summary>
        /// Initializes a new instance of the GetVidActivity class.
        /// </summary>
        public GetVidActivity()
        {
        }
    
        protected override string ExecuteCore()
        {
            GenerateTiaChallengeCommand tiaChallengeCommand = new GenerateTiaChallengeCommand();
            ActionContext.Execute(tiaChallengeCommand, CancellationToken);
            
            List<IQuery> queries = new List<IQuery> 
            { 
                new ReadImeiQuery(), 
                new ReadProductCodeQuery(), 
                new ReadSwVersionQuery(), 
                new ReadTypeDesignatorQuery(), 
                new ReadHwVersionQuery(),
                new ReadPublicIdQuery()
            };

            // Queries run in list order. Their results are later picked by type with
            // OfType().First(), so the list must hold one query of each type.
            queries.ForEach(i => this.ActionContext.Execute(i, CancellationToken));

            // The service tag command gets the challenge as raw bytes decoded from the Base64
            // string the challenge command returned. A result that is not Base64 makes
            // FromBase64String throw FormatException.
            ReadServiceTagCommand serviceTagCommand = new ReadServiceTagCommand(System.Convert.FromBase64String(tiaChallengeCommand.Result));
            this.ActionContext.Execute(serviceTagCommand, CancellationToken);

            // Placeholders map by index, not by where they appear in the template: {0} IMEI, {1}
            // challenge, {2} product code (used twice), {3} software version, {4} type designator,
            // {5} hardware version, {6} public ID, {7} service tag, and {8} error code, which is
            // always an empty string.
            string warrantyRequest = string.Format(
                this.requestPatternTia,
                queries.OfType<ReadImeiQuery>().First().Result,
                tiaChallengeCommand.Result,
                queries.OfType<ReadProductCodeQuery>().First().Result,
                queries.OfType<ReadSwVersionQuery>().First().Result,
                queries.OfType<ReadTypeDesignatorQuery>().First().Result,
                queries.OfType<ReadHwVersionQuery>().First().Result,
                queries.OfType<ReadPublicIdQuery>().First().Result,
                serviceTagCommand.Result,
                string.Empty);

            WarrantyCheckRequestCommand command = new WarrantyCheckRequestCommand(warrantyRequest);
            this.ActionContext.Execute(command, this.CancellationToken);

            // First throws if the response root has no direct child named tiaId.
            return XDocument.Parse(command.Result).Root.Elements().First(e => e.Name == "tiaId").Value;
        }
    }
}
