; Stand-in for hashi's hard AI (ai2)
