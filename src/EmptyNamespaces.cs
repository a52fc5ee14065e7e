// These namespaces are named by `using` lines in the game's scripts and hold nothing the code uses.
// They are declared empty here so those `using` lines compile; the lines themselves are left as
// they are.

// Third-party libraries the game no longer uses.
namespace Pitaya { }
namespace Pitaya.Lua { }
namespace LuaInterface { }
namespace SimpleJSON { }
namespace SimpleJson { }
namespace SharpUnit { }
namespace SimBuild.Services { }

// The game's own, emptied namespaces.
namespace Assets.InsectsWarGame.Business.Adventure.Friends { }
namespace Assets.InsectsWarGame.Cmd { }
namespace Assets.InsectsWarGame.Common { }
namespace Assets.InsectsWarGame.Controller { }
namespace Assets.InsectsWarGame.DAO { }
namespace Assets.InsectsWarGame.DataBase { }
namespace Assets.InsectsWarGame.DataInterface { }
namespace Assets.InsectsWarGame.Designer { }
namespace Assets.InsectsWarGame.Entity.Goods { }
namespace Assets.InsectsWarGame.Entity.ResEntity { }
namespace Assets.InsectsWarGame.Interface { }
namespace Assets.InsectsWarGame.Model { }
namespace Assets.InsectsWarGame.Singleton { }
namespace Assets.OO.Script { }
namespace Assets.OO.Script_IW { }
namespace Assets.OO.Script_OO.Activity { }
namespace Assets.OO.Script_OO.Kernal { }
namespace Assets.OO.Script_OO.UIFolder { }
namespace Assets.Script.Common { }
namespace Entity { }
namespace InsectsWarGame.Entity { }
namespace InsectsWarGame.ResEntity { }
namespace InsectsWarGame.Scripts.DataItem.Administrator { }
namespace InsectsWarGame.UI.Graph { }
namespace InsectsWarGame.XMLSetting { }
