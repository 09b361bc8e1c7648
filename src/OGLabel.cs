/*
 * Two label font choices and three label size steps.
 */
using UnityEngine;

public enum LABEL_FONT {
    PRIMARY,
    SECONDARY
};

public enum LABEL_SIZE {
    SMALL,
    MEDIUM,
    LARGE
};
