// Namespaces that the game's files import (Bead, CustomBead, JewelryContainer, JewelryCustomizationView)
// but take nothing from: the studio's data persistence and the game's necklace namespace.
namespace TelraTia.DataPersistence { }
namespace EvmevanJP_Necklace { }
