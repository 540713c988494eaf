// Stand-in for the document-management server's client library, working against a file store: namespaces the
// project only imports (nothing in them is called), each declared by one internal type.
namespace DocuWare.Platform { internal class Imported { } }
namespace DocuWare.Platform.ServerClient.Extensions { internal class Imported { } }
namespace DocuWare.Services.CommonOutputModel { internal class Imported { } }
namespace DocuWare.WebIntegration.Api.Logging { internal class Imported { } }
namespace DocuWare.RestClient.RelationshipModel { internal class Imported { } }
