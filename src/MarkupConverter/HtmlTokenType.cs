/*
 * Names the kinds of token an HTML scanner hands out, from tag brackets and names to text,
 * comments and end of input. Values follow declaration order from 0, so inserting a member shifts
 * the numbers after it.
 */
namespace MarkupConverter
{
    /// <summary>
    /// Html token types
    /// </summary>
    enum HtmlTokenType
    {
        OpeningTagStart,	// element opening tag start bracket '<'
        ClosingTagStart,	// element closing tag start '</'
        TagEnd,				// element tag end '>'
        EmptyTagEnd,		// empty element tag end '/>'
        EqualSign,			// '=' sign in element attribute
        Name,				// element or attribute name
        Atom,				// element or attribute atom value
        Text,				// a string inside element
        Comment,			// comment: '<!-- -->'
        EOF,				// end of file
    }
}
