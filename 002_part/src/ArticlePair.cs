/*
 * Serializable pair of article lists, with a selection type for each of a round's two article
 * slots.
 */
using System;

[Serializable]
public class ArticlePair
{
    public ArticleType article1Type;
    public ArticleType article2Type;

    public string name = string.Empty;
    public NewspaperArticle[] article1 = new NewspaperArticle[0];
    public NewspaperArticle[] article2 = new NewspaperArticle[0];
}
