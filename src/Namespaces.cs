// 参照(using)されているが、使われる型の無いプロジェクトの名前空間
namespace Jalraren.Game.Constant { }
namespace Jalraren.Game.Data.Base { }
namespace Jalraren.Game.Field.Area { }
namespace Jalraren.Game.Field.Boss.Action.Card { }
namespace Jalraren.Game.Field.Item { }
namespace Jalraren.Game.Transaction { }
namespace Jalraren.Game.UI.Common { }
namespace Jalraren.Game.Utility { }
namespace Jalraren.Lib.Components.Serialize { }
namespace Jalraren.Lib.Interfaces { }
namespace Jalraren.Lib.Score { }
namespace Jalraren.Lib.Storage { }
namespace Jalraren.Lib.UI.Window { }
namespace Jalraren.UserData { }
