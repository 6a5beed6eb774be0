// The content packs of the game: the free content and the packs sold in the store (GameConstants.PAID_PACKS).
// A pack's name (ToString) is its store product name.
public enum PackDefinitionData
{
	FreePack,
	NecklacePack,
	EarringsPack,
	HeadbandPack
}
