namespace ApplicationUnderTestClientDummy
{
	#pragma warning disable 1591

	[System.ServiceModel.ServiceContractAttribute(Namespace="http://QAToolsBox.ApplicationUnderTestService", ConfigurationName="IApplicationUnderTestService")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	public interface IApplicationUnderTestService
	{
		
		[System.ServiceModel.OperationContractAttribute()]
		void SetSessionID(System.Guid id);
		
		[System.ServiceModel.OperationContractAttribute()]
		void RequestToServer(string data);
		
		[System.ServiceModel.OperationContractAttribute()]
		void ResponseFromServer(string data);
		
		[System.ServiceModel.OperationContractAttribute()]
		void SetMcdCommunicationParameters(string serial, string appVersion, string protocolVersion);
	}
	#pragma warning restore 1591
}
