// Namespaces that files import while their types live elsewhere.
namespace Pelnevia.CommonInterfaces { }
namespace Pelnevia.Framework.EventSystem { }
namespace Pelnevia.Framework.WorldManagement { }
