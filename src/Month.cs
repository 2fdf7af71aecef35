/*
 * The twelve months of the hanafuda deck, four cards each. The values run from 0 for January to
 * 11 for December, so comparing two months as ints tells which comes first in the year. Each
 * name is also the language key of the month's text in Lang.
 */
public enum Month {
    January,
    February,
    March,
    April,
    May,
    June,
    July,
    August,
    September,
    October,
    November,
    December
}
