// Stand-in for the third-party SimpleJSON library: LocalizedFontData imports its namespace but uses nothing from it.
namespace SimpleJSON { }
