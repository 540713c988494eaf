// Namespaces the agent's files import and use nothing from; each is declared by one internal type.
namespace LorriTo.Accomplice.manage.Schema { internal class Imported { } }
namespace LorriTo.Accomplice.managestorage { internal class Imported { } }
namespace LorriTo.Accomplice.RESTAgent.Documents { internal class Imported { } }
namespace LorriTo.Accomplice.RESTAgent.managestorage { internal class Imported { } }
namespace LorriTo.Accomplice.RESTAgent.Agents { internal class Imported { } }
namespace LorriTo.Accomplice.RESTAgent.Users { internal class Imported { } }
