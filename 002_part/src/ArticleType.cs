/*
 * Lists three article kinds; FIXED is zero, so an unset value reads as FIXED.
 */
using UnityEngine;

public enum ArticleType {
	FIXED,
	VAR_CHECK,
	RANDOM
}
