; Stand-in for final's normal AI (ai1)
