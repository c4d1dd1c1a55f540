/*
 * Pairs one static DailyPay row with its current draw state.
 */
using UnityEngine;

using Protocols;

public class DailyPayDataComb
{
    public DailyPay StaticData;
    public EDrawState DrawState;
}
