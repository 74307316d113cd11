; Stand-in for final's hard AI (ai2)
