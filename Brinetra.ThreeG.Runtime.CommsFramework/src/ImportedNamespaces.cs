// Namespaces that files of this assembly import and that hold nothing they use; declared so
// that those using directives resolve.
namespace Brinetra.ThreeG.DataTypes.Config { }
namespace Brinetra.ThreeG.DataTypes.Queue { }
namespace Brinetra.ThreeG.Runtime.CommsFramework.Errors { }
namespace Brinetra.ThreeG.Runtime.CommsFramework.Configurations.DataTypes.Protocols { }
namespace Brinetra.ThreeG.Runtime.CommsFramework.Formatting.Messages { }

namespace Brinetra.ThreeG.CommonLibraries { }
namespace Brinetra.ThreeG.DataTypes.Constants { }
namespace Brinetra.ThreeG.DataTypes.Services { }
namespace Brinetra.ThreeG.DataTypes.System { }
namespace Brinetra.ThreeG.Runtime.CommsFramework.Strategies { }
namespace Brinetra.ThreeG.Runtime.CommsFramework.Bytes { }
namespace Brinetra.ThreeG.Runtime.CommsFramework.Frames { }
namespace Brinetra.ThreeG.Runtime.CommsFramework.State { }
namespace Brinetra.ThreeG.Runtime.CommsFramework.Templates { }
namespace Brinetra.ThreeG.Runtime.CommsFramework.Helpers { }
namespace Brinetra.ThreeG.Runtime.CommsFramework.Apps { }
namespace Brinetra.ThreeG.Runtime.CommsFramework.AppTemplates { }
namespace Brinetra.ThreeG.Runtime.CommsFramework.Diagnostics { }
namespace Brinetra.ThreeG.Runtime.CommsFramework.Services.Structs { }
