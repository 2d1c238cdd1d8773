#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalmeNo.Internal.Proto.QuadaNia {

#region Enums
/// <summary>
/// Wire values are fixed; Height comes from P_BILLING_RTP_HEIGHT, and the values 3 and 4 were added
/// after the others.
/// </summary>
public enum PBillingRTP {
  [pbr::OriginalName("P_BILLING_RTP_DEFAULT")] Default = 0,
  [pbr::OriginalName("P_BILLING_RTP_LOW")] Low = 1,
  [pbr::OriginalName("P_BILLING_RTP_HEIGHT")] Height = 2,
  [pbr::OriginalName("P_BILLING_RTP_EXTRA_LOW")] ExtraLow = 3,
  [pbr::OriginalName("P_BILLING_RTP_ULTRA_LOW")] UltraLow = 4,
}

/// <summary>
/// Zero is the default, so a message that leaves this field out reads as common behaviour.
/// </summary>
public enum PBillingBehavior {
  [pbr::OriginalName("P_BEHAVIOR_COMMON")] PBehaviorCommon = 0,
  [pbr::OriginalName("P_BEHAVIOR_TWO_BALANCE")] PBehaviorTwoBalance = 1,
}

public enum PBlackJackStatus {
  [pbr::OriginalName("P_BLACKJACK_STATUS_UNSPECIFIED")] Unspecified = 0,
  [pbr::OriginalName("P_BLACKJACK_STATUS_OK")] Ok = 1,
  [pbr::OriginalName("P_BLACKJACK_STATUS_ERROR")] Error = 2,
}

/// <summary>
/// These names reuse the P_BLACKJACK_STATUS_ prefix of PBlackJackStatus; the enum names differ in
/// case, so check both when you match on them.
/// </summary>
public enum PBlackJackGameStatus {
  [pbr::OriginalName("P_BLACKJACK_STATUS_UNDEFINED")] PBlackjackStatusUndefined = 0,
  [pbr::OriginalName("P_BLACKJACK_STATUS_BET")] PBlackjackStatusBet = 1,
  [pbr::OriginalName("P_BLACKJACK_STATUS_DEAL")] PBlackjackStatusDeal = 2,
  [pbr::OriginalName("P_BLACKJACK_STATUS_PLAY")] PBlackjackStatusPlay = 3,
  [pbr::OriginalName("P_BLACKJACK_STATUS_WIN")] PBlackjackStatusWin = 4,
}

/// <summary>
/// Values are not in lifecycle order; Ready is 5 and BetReady is 7.
/// </summary>
public enum PBlackjackBetStatus {
  [pbr::OriginalName("P_BLACKJACK_BET_STATUS_UNDEFINED")] Undefined = 0,
  [pbr::OriginalName("P_BLACKJACK_BET_STATUS_PLAY")] Play = 1,
  [pbr::OriginalName("P_BLACKJACK_BET_STATUS_WIN")] Win = 2,
  [pbr::OriginalName("P_BLACKJACK_BET_STATUS_CANCEL")] Cancel = 3,
  [pbr::OriginalName("P_BLACKJACK_BET_STATUS_LOSE")] Lose = 4,
  [pbr::OriginalName("P_BLACKJACK_BET_STATUS_READY")] Ready = 5,
  [pbr::OriginalName("P_BLACKJACK_BET_STATUS_DRAW")] Draw = 6,
  [pbr::OriginalName("P_BLACKJACK_BET_STATUS_BET_READY")] BetReady = 7,
}

/// <summary>
/// Zero is None, so a card with no suit set decodes as None.
/// </summary>
public enum PCardSuit {
  [pbr::OriginalName("P_CARD_SUIT_NONE")] None = 0,
  [pbr::OriginalName("P_CARD_SUIT_CLUBS")] Clubs = 1,
  [pbr::OriginalName("P_CARD_SUIT_SPADES")] Spades = 2,
  [pbr::OriginalName("P_CARD_SUIT_DIAMONDS")] Diamonds = 3,
  [pbr::OriginalName("P_CARD_SUIT_HEARTS")] Hearts = 4,
}

public enum PCardColor {
  [pbr::OriginalName("P_CARD_COLOR_NONE")] None = 0,
  [pbr::OriginalName("P_CARD_COLOR_RED")] Red = 1,
  [pbr::OriginalName("P_CARD_COLOR_BLACK")] Black = 2,
}

/// <summary>
/// Error is 500, set well apart from the normal states 0 to 6.
/// </summary>
public enum PBalloonBetStatus {
  [pbr::OriginalName("P_BALLOON_BET_STATUS_UNSPECIFIED")] Unspecified = 0,
  [pbr::OriginalName("P_BALLOON_BET_STATUS_ACCEPT")] Accept = 1,
  [pbr::OriginalName("P_BALLOON_BET_STATUS_CANCEL")] Cancel = 2,
  [pbr::OriginalName("P_BALLOON_BET_STATUS_WIN")] Win = 3,
  [pbr::OriginalName("P_BALLOON_BET_STATUS_LOSE")] Lose = 4,
  [pbr::OriginalName("P_BALLOON_BET_STATUS_BILLING")] Billing = 5,
  [pbr::OriginalName("P_BALLOON_BET_STATUS_REJECT")] Reject = 6,
  [pbr::OriginalName("P_BALLOON_BET_STATUS_ERROR")] Error = 500,
}

/// <summary>
/// AuthError is 50 and Event is 199, so code must not assume the values are contiguous.
/// </summary>
public enum PBalloonGameStatus {
  [pbr::OriginalName("P_BALLOON_STATUS_UNSPECIFIED")] PBalloonStatusUnspecified = 0,
  [pbr::OriginalName("P_BALLOON_STATUS_OK")] PBalloonStatusOk = 1,
  [pbr::OriginalName("P_BALLOON_STATUS_ERROR")] PBalloonStatusError = 2,
  [pbr::OriginalName("P_BALLOON_STATUS_INSUFFICIENT_BALANCE")] PBalloonStatusInsufficientBalance = 3,
  [pbr::OriginalName("P_BALLOON_STATUS_MORE_ONE_BET")] PBalloonStatusMoreOneBet = 4,
  [pbr::OriginalName("P_BALLOON_STATUS_WRONG_STATE")] PBalloonStatusWrongState = 5,
  [pbr::OriginalName("P_BALLOON_STATUS_WRONG_BET_STATE")] PBalloonStatusWrongBetState = 6,
  [pbr::OriginalName("P_BALLOON_STATUS_AUTH_ERROR")] PBalloonStatusAuthError = 50,
  [pbr::OriginalName("P_BALLOON_STATUS_EVENT")] PBalloonStatusEvent = 199,
}

/// <summary>
/// The OriginalName strings use "Balloon" in mixed case, not all caps; JSON names depend on them.
/// </summary>
public enum PBalloonStateStatus {
  [pbr::OriginalName("P_Balloon_STATE_STATUS_UNSPECIFIED")] Unspecified = 0,
  [pbr::OriginalName("P_Balloon_STATE_STATUS_IN_PLAY")] InPlay = 1,
  [pbr::OriginalName("P_Balloon_STATE_STATUS_LOSE")] Lose = 2,
  [pbr::OriginalName("P_Balloon_STATE_STATUS_WIN")] Win = 3,
}

#endregion

}

#endregion Designer generated code
