/*
 * Serializable headline, subheadline and body text of one newspaper article.
 */
using System;

[Serializable]
public class NewspaperArticle
{
    public string headline = string.Empty;
    public string subheadline = string.Empty;
    public string content = string.Empty;
}
