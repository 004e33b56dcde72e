/*
 * Converts between line indexes and character indexes in a string, and only '\n' counts as a line
 * break. The three static helpers each scan the text one character at a time and share no state.
 */
namespace BelveFen.Ui.SyntaxHighlightBox {
	/// <summary>
	/// This set of extension methods helps to manage a string content
	/// in terms of line and char indexes rather than pure char index.
	/// </summary>
public class TextUtilities {

/// <summary>
/// Returns the number of lines in the given string.
/// Wrapping is not considered since lines are separated by 'newline' characters only.
/// </summary>
public static int GetLineCount(string text) {
// Starts at 1, so an empty string counts as one line and "a\nb" counts as two.
int n = 1;
for (int i = 0; i < text.Length; i++)
if (text[i] == '\n')
n++;
return n;
}

/// <summary>
/// Returns the index of the first character of the line having the given
/// index in the given string.
/// If the given text is empty, returns 0.
/// If the lineIndex is greater than the number of lines in the text,
/// returns the first character of the last line.
/// </summary>
public static int GetFirstCharIndexFromLineIndex(string text, int lineIndex) {
if (text == null)
throw new System.ArgumentNullException("text");

if (lineIndex <= 0) return 0;

int lc = 0;
// The scan stops before the last character, so a trailing '\n' never starts a new line; for
// "ab\ncd" and lineIndex 1, the '\n' at 2 gives 3.
for (int i = 0; i < text.Length - 1; i++) {
if (text[i] == '\n') {
lc++;
if (lc == lineIndex)
return System.Math.Min(i + 1, text.Length - 1);
}
}

// When the line isn't found, this gives the last character's index, and Max keeps an empty string
// at 0.
return System.Math.Max(text.Length - 1, 0);
}

/// <summary>
/// Returns the char index corresponding to the last character of the line having the given lineIndex.
/// </summary>
public static int GetLastCharIndexFromLineIndex(string text, int lineIndex) {
if (text == null)
throw new System.ArgumentNullException("text");

if (lineIndex < 0) return 0;

int lc = 0;
for (int i = 0; i < text.Length - 1; i++) {
if (text[i] == '\n') {
if (lc == lineIndex) return i;
lc++;
}
}

return System.Math.Max(text.Length - 1, 0);
}
}
}
