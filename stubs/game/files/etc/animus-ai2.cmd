; Stand-in for animus's hard AI (ai2)
